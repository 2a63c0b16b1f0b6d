/*
 * Turns the value of any enum type into text for display.
 */
using System;

namespace MFilesExporter.Services
{
    internal interface IEnumLabelProvider
    {
        string ToDisplayText<T>(T value) where T : Enum;
    }
}
