using System.Threading;

namespace TalneRen.Cards
{
	internal static class Utils
	{
		private static int _lastUniqueID;

		/// <summary>
		/// A new id on every call, for the equality of cards, templates, filters and terms.
		/// </summary>
		public static int NextUniqueID()
		{
			return Interlocked.Increment(ref _lastUniqueID);
		}
	}
}
