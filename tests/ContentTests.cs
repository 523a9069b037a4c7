/*
 * Checks that the response models read the service's snake_case JSON through Newtonsoft.Json
 * attributes.
 */
using Clients.SailPlay.Models;
using Clients.SailPlay.ResponceContent;
using Newtonsoft.Json;
using Xunit;

namespace Clients.SailPlay.Tests;

public class ContentTests
{
    [Fact]
    public void CustomVarsResponse_ReadsUserAndVars()
    {
        // The card number comes from origin_user_id, not from a field named card.
        const string json = """
            {"user":{"phone":"79001234567","origin_user_id":"card-42","email":"a@b.c"},
             "vars":[{"name":"city","value":"Omsk"},{"name":"level","value":"gold"}]}
            """;

        var response = JsonConvert.DeserializeObject<CustomVarsResponse>(json);

        Assert.Equal("79001234567", response.User.Phone);
        Assert.Equal("card-42", response.User.Card);
        Assert.Equal("a@b.c", response.User.Email);
        // Vars keep the order of the JSON array.
        Assert.Collection(response.Vars,
            v => Assert.Equal(("city", "Omsk"), (v.Name, v.Value)),
            v => Assert.Equal(("level", "gold"), (v.Name, v.Value)));
    }

    [Fact]
    public void UserAttributesStringValue_ReadsValueAndId()
    {
        // value_id is above Int32.MaxValue, so the test shows the id is read as a 64-bit number
        // without overflow.
        const string json = """{"title":"Size","description":"Shoe size","value":"42","value_id":9000000001}""";

        var value = JsonConvert.DeserializeObject<UserAttributesStringValue>(json);

        Assert.Equal(("Size", "Shoe size", "42", 9000000001L), (value.Title, value.Description, value.Value, value.ValueId));
    }
}
