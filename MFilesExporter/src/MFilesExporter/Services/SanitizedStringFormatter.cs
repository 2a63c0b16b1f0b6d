/*
 * Formats a value by calling ToString on it and then collapsing line breaks that are followed by
 * whitespace.
 */
using System;
using System.Reactive.Subjects;
using System.Reactive;

using MFilesExporter.Models;
using System.Windows;
using MFilesExporter.Repositories;

namespace MFilesExporter.Services
{
    class SanitizedStringFormatter : ITextFormatter
    {

        string ITextFormatter.Format<T>(T value)
        {
            return Sanitize(value.ToString());
        }

        static public string Sanitize(string s)
        {
            // Each CR or LF followed by one or more whitespace characters, further line breaks
            // included, becomes one "\n". For example, "a\r\n  b" becomes "a\nb", while "a\nb"
            // stays unchanged.
            return (System.Text.RegularExpressions.Regex.Replace(s, @"([\r\n])[\s]+", "\n"));
        }
    }
}
