/*
 * Fetches a license over HTTP. It builds a URL from the key, downloads the response body as a
 * string and deserializes it from JSON into a LicenseResponseModel.
 */
using System.Net.Http;
using System.Threading.Tasks;
using MFilesExporter.Factories;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    internal class LicenseClient : ILicenseClient
    {
        private readonly HttpClient _httpClient;
        private readonly IUrlBuilder _urlFactory;

        public LicenseClient(IUrlBuilder urlFactory)
        {
            _httpClient = new HttpClient();
            _urlFactory = urlFactory;
        }

        public async Task<LicenseResponseModel> FetchLicense(string licenseKey)
        {
            // The parameter name "License_Key" and the key are passed to the URL builder, which
            // decides how the two are combined into the address.
            string text = _urlFactory.CreateLicenseByKey("License_Key", licenseKey);
            string text2 = await _httpClient.GetStringAsync(text);
            LicenseResponseModel result = Newtonsoft.Json.JsonConvert.DeserializeObject<LicenseResponseModel>(text2);
            return result;
        }
    }
}
