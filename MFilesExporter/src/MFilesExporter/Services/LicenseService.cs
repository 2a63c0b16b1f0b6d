/*
 * Fetches a licence by building a request URL from the product name and licence key. The response
 * is read as a string and deserialised from JSON into LicenseResponseModel.
 */
using MFilesExporter.Factories;
using MFilesExporter.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace MFilesExporter.Services;

internal class LicenseService : ILicenseService
{
    private readonly HttpClient _httpClient;
    private readonly IUrlFactory _urlFactory;

    public LicenseService(IUrlFactory c)
    {
        _httpClient = new HttpClient();
        _urlFactory = c;
    }

    public async Task<LicenseResponseModel> FetchLicenseAsync(string licenseKey)
    {
        string text = _urlFactory.LicenseRequestWith(MFilesExporter.Properties.Resources.ProductName, licenseKey);
        // A non-success HTTP status makes GetStringAsync throw HttpRequestException, and nothing
        // is deserialised.
        return JsonConvert.DeserializeObject<LicenseResponseModel>(await _httpClient.GetStringAsync(text));
    }
}
