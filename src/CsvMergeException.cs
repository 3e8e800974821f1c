/*
 * Exception type for CsvMerge errors, carrying only a message.
 */
namespace CsvMerge
{
    using System;

    class CsvMergeException : Exception
    {
        public CsvMergeException(string reason)
            : base(reason)
        {
        }
    }
}
