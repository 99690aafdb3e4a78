/*
 * Exception raised by this library, for example when a file or the assembly directory cannot be
 * found; it can wrap an inner exception.
 */
using System;
using System.Reflection;


namespace OleDbHelper
{
	[Serializable, Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class OleDbHelperException : Exception
	{
		public OleDbHelperException()
		{
		}
		
		public OleDbHelperException(string message) 
			: base(message)
		{
		}

		public OleDbHelperException(string message, Exception innerException) 
			: base(message, innerException)
		{
		}
    }
}
