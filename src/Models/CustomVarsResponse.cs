/*
 * Newtonsoft.Json shapes for a response that carries a user's identity and that user's list of
 * custom name/value variables. All values are read as strings.
 */
using System.Collections.Generic;
using Clients.SailPlay.Base;
using Newtonsoft.Json;

namespace Clients.SailPlay.Models;

public class CustomVarsResponse : BaseSailPlayResponceContent
{
    [JsonProperty("user")]
    public UserInfo User { get; set; }

    [JsonProperty("vars")]
    public List<CustomVar> Vars { get; set; }
}

public class UserInfo
{
    [JsonProperty("phone")]
    public string Phone { get; set; }

    /// <summary>
    /// The Card property is filled from the JSON field origin_user_id.
    /// </summary>
    [JsonProperty("origin_user_id")]
    public string Card { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }
}

/// <summary>
/// One custom variable of a user.
/// </summary>
public class CustomVar
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("value")]
    public string Value { get; set; }
}
