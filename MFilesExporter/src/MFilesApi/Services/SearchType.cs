/*
 * Serializable choice between AllAtOnce and Segmented search; AllAtOnce is 0 and so the default.
 */
using System;

namespace MFilesApi.Services
{
    [Serializable]
    public enum SearchType
    {
        AllAtOnce, Segmented
    }
}
