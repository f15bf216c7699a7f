using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System;

namespace Melvavel.Models
{
    /// <summary>
    /// Fields with JsonProperty follow the token response's snake_case keys. ExpiresIn is 0 when
    /// expires_in is absent.
    /// </summary>
    public class Token
    {
        /// <summary>
        /// Gets or sets the access token.
        /// </summary>
        /// <value>
        /// The access token.
        /// </value>
        [JsonProperty(PropertyName = "access_token")]
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Gets or sets the type of the token.
        /// </summary>
        /// <value>
        /// The type of the token.
        /// </value>
        [JsonProperty(PropertyName = "token_type")]
        [JsonPropertyName("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Gets or sets the expires in.
        /// </summary>
        /// <value>
        /// The expires in.
        /// </value>
        [JsonProperty(PropertyName = "expires_in")]
        [JsonPropertyName("expires_in")]
        public int ExpiresIn { get; set; }

        /// <summary>
        /// With no JsonProperty, these two keep their own names in JSON, so the response's
        /// snake_case keys do not fill them.
        /// </summary>
        public DateTime ExpirationDateTime { get; set; }

        public string Raw { get; set; }
    }
}
