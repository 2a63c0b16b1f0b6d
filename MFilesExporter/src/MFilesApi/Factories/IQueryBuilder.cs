/*
 * Contract that builds a query string from a query, a ClassItem and string parameters.
 */
using MFilesApi.Models;
using System.Collections.Generic;

namespace MFilesApi.Factories
{
    public interface IQueryBuilder
    {
        string BuildQuery(string query, ClassItem classItem, Dictionary<string, string> parameters);
    }
}
