/*
 * Newtonsoft.Json shape for one user attribute: its title, description, string value and a numeric
 * value identifier.
 */
using Newtonsoft.Json;

namespace Clients.SailPlay.ResponceContent;
public class UserAttributesStringValue
{
    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("value")]
    public string Value { get; set; }

    [JsonProperty("value_id")]
    public long ValueId { get; set; }
}
