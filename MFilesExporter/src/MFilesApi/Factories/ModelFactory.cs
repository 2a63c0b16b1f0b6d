/*
 * Declares an empty public factory class in this namespace, holding no members.
 */
namespace MFilesApi.Factories
{
    public class ModelFactory
    {
    }
}
