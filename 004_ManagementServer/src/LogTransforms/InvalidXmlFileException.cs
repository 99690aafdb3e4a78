using System;

namespace LogTransforms
{
    /// <summary>
    /// A stylesheet or log file that could not be loaded or transformed; the file name is kept.
    /// </summary>
    public class InvalidXmlFileException : Exception
    {
        public InvalidXmlFileException(string fileName, Exception innerException)
            : base(string.Format("Invalid XML file '{0}': {1}", fileName, innerException.Message), innerException)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
