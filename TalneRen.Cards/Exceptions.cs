/*
 * Exception types for the card library: a component or template title that is not found, a
 * template title already taken, and a filter operation an item does not support.
 */
using System;

namespace TalneRen.Cards
{
	public class ComponentNotFoundException : Exception
	{
		public ComponentNotFoundException() { }
		public ComponentNotFoundException(string message) : base(message) { }
	}

	public class TemplateTitleInUseException : Exception
	{
		public TemplateTitleInUseException() { }
		public TemplateTitleInUseException(string message) : base(message) { }
	}

	public class UnsupportedFilterOperationException : Exception
	{
		public UnsupportedFilterOperationException() { }
		public UnsupportedFilterOperationException(string message) : base(message) { }
	}
}
