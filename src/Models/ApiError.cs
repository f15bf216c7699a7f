using Newtonsoft.Json;

namespace Melvavel.Models
{
    /// <summary>
    /// Error body mapped from the snake_case keys error and error_description.
    /// </summary>
    public class ApiError
    {
       
        [JsonProperty(PropertyName = "error")]
        public string Error { get; set; }

        [JsonProperty(PropertyName = "error_description")]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// The error in a reply's body, or null when the body is no error JSON (an HTML page, say).
        /// </summary>
        public static ApiError Parse(string content)
        {
            try
            {
                return JsonConvert.DeserializeObject<ApiError>(content);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
