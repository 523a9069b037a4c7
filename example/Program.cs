/*
 * Fetches the URL given as the sole argument and exits with 1 if the classifier marks the service
 * unavailable, else parses and prints the user's contact fields and custom variables; a wrong
 * argument count exits with 2.
 */
using System;
using Clients.SailPlay.Exceptions;
using Clients.SailPlay.Helpers;
using Clients.SailPlay.Models;
using Newtonsoft.Json;
using RestSharp;

if (args.Length != 1)
{
    Console.WriteLine("usage: Example <custom-vars URL>");
    return 2;
}

var response = await new RestClient().ExecuteAsync(new RestRequest(args[0]));

// Passed by ref because a failed response is swapped for a new object.
SailPlayAvailabilityClassifier.ProcessAvailabilityState(ref response);

if (response.ErrorException is SailPlayNotAvailableException notAvailable)
{
    Console.WriteLine(notAvailable.Message);
    return 1;
}

// RestSharp's own reader ignores the models' Newtonsoft attributes.
var content = JsonConvert.DeserializeObject<CustomVarsResponse>(response.Content);

Console.WriteLine($"phone: {content.User.Phone}, card: {content.User.Card}, email: {content.User.Email}");
foreach (var customVar in content.Vars)
{
    Console.WriteLine($"{customVar.Name} = {customVar.Value}");
}

return 0;
