/*
 * Sparse two-dimensional table that stores a value for each (column, row) pair as a dictionary
 * key, so only cells that were set take space. Reads of unset cells return the default of V. The
 * row and column lists are rebuilt on each call from the keys set so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveFen.General
{
    public class Grid<X, Y, V>
    {

        Dictionary<Location<X, Y>, V> LocationsToValues = new Dictionary<Location<X, Y>, V>();

        /// <summary>
        /// Composite dictionary key. Equality compares both coordinates with Equals, and the hash
        /// uses both coordinates, so equal locations hash alike.
        /// </summary>
        class Location<TX, TY>
        {
            public TX x;
            public TY y;

            public Location(TX p_x, TY p_y)
            {
                x = p_x;
                y = p_y;
            }

            public override int GetHashCode()
            {
                return (x.GetHashCode() + y.GetHashCode()) / 2;
            }

            public override bool Equals(object obj)
            {
                Location<TX, TY> casted = (Location<TX, TY>)obj;
                return (x.Equals(casted.x) && y.Equals(casted.y));
            }
        }


        public void SetValue(X x, Y y, V v)
        {
            // Setting the same coordinates again replaces the earlier value.
            LocationsToValues[new Location<X, Y>(x,y)] = v;
        }

        public V GetValue(X x, Y y)
        {
            V getTarget;
            if (LocationsToValues.TryGetValue(new Location<X, Y>(x, y), out getTarget))
            {
                return getTarget;
            }
            else
            {
                return default(V);
            }
        }

        /// <summary>
        /// Lists each distinct row value once, in the dictionary's enumeration order rather than a
        /// sorted order. The Contains check scans the list built so far for every key.
        /// </summary>
        public List<Y> GetRows()
        {
            List<Y> rows = new List<Y>();
            foreach (Location<X, Y> l in LocationsToValues.Keys)
            {
                if (!rows.Contains(l.y))
                    rows.Add(l.y);
            }
            return rows;
        }
        public List<X> GetColumns()
        {
            List<X> columns = new List<X>();
            foreach (Location<X, Y> l in LocationsToValues.Keys)
            {
                if (!columns.Contains(l.x))
                    columns.Add(l.x);
            }
            return columns;
        }

    }
}
