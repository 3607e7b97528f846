/*
 * Fetches a resource over HTTP, blocking until it arrives, and returns the body as a string.
 */
using System;
using System.Web.Script.Serialization;
using System.Net.Http;

namespace Elsavel.Data {
	public class Get {

		public string GetDataFromRest(string base_address, string path) {
			// This placeholder is returned unchanged when the status is not a success. Network
			// errors are not caught and surface from .Result as an AggregateException.
			string result = "{Error}";

			using(HttpClient client = new HttpClient()) {
			client.BaseAddress = new Uri(base_address);
			client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

			HttpResponseMessage response = client.GetAsync(path).Result;
			if(response.IsSuccessStatusCode) {
				result = response.Content.ReadAsStringAsync().Result;
			}
			}
			return result;
		}

	}
}
