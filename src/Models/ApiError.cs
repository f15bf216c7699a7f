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
    }
}
