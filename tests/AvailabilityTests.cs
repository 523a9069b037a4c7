/*
 * Checks how SailPlayAvailabilityClassifier turns transport failures into failure reasons and
 * replaces failed responses. Real failures come from requests to a loopback port left unbound, so
 * the response carries a genuine connection exception. Other cases build exceptions or responses
 * by hand, covering plain and typed responses, wrapped exceptions and null input.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Clients.SailPlay.Enums;
using Clients.SailPlay.Exceptions;
using Clients.SailPlay.Helpers;
using Clients.SailPlay.Models;
using RestSharp;
using Xunit;

namespace Clients.SailPlay.Tests;

public class AvailabilityTests
{
    private static RestClient ClientToClosedPort()
    {
        // Port 0 lets the system pick a free port; stopping the listener right after leaves that
        // port closed, so requests to it fail to connect.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return new RestClient($"http://127.0.0.1:{port}");
    }

    private static void AssertConnectionFailure(RestResponse replaced, RestResponse original)
    {
        // The classifier must hand back a new response, and keep the original transport error as
        // the inner exception of its own error.
        Assert.NotSame(original, replaced);
        var error = Assert.IsType<SailPlayNotAvailableException>(replaced.ErrorException);
        Assert.StartsWith("Connection problem. ", error.Message);
        Assert.Same(original.ErrorException, error.InnerException);
    }

    [Fact]
    public async Task ProcessAvailabilityState_ReplacesFailedResponse()
    {
        var response = await ClientToClosedPort().ExecuteAsync(new RestRequest("vars"));
        var original = response;

        SailPlayAvailabilityClassifier.ProcessAvailabilityState(ref response);

        AssertConnectionFailure(response, original);
    }

    [Fact]
    public async Task ProcessAvailabilityState_ReplacesFailedGenericResponse()
    {
        // The generic overload must also replace the typed response, not just the plain one.
        var response = await ClientToClosedPort().ExecuteAsync<CustomVarsResponse>(new RestRequest("vars"));
        var original = response;

        SailPlayAvailabilityClassifier.ProcessAvailabilityState(ref response);

        AssertConnectionFailure(response, original);
    }

    [Fact]
    public void ProcessAvailabilityState_KeepsResponseWithoutFailure()
    {
        // Completed with no error, so there is nothing to classify and the same instance must come
        // back.
        var response = new RestResponse { ResponseStatus = ResponseStatus.Completed };
        var original = response;

        SailPlayAvailabilityClassifier.ProcessAvailabilityState(ref response);

        Assert.Same(original, response);
    }

    [Theory]
    [InlineData(WebExceptionStatus.Timeout, SailPlayFailureReason.Timeout)]
    [InlineData(WebExceptionStatus.NameResolutionFailure, SailPlayFailureReason.Dns)]
    [InlineData(WebExceptionStatus.ConnectFailure, SailPlayFailureReason.Connection)]
    public void TryClassifyException_ReadsWebExceptionStatus(WebExceptionStatus status, SailPlayFailureReason expected)
    {
        Assert.True(SailPlayAvailabilityClassifier.TryClassifyException(new WebException("x", status), out var reason));
        Assert.Equal(expected, reason);
    }

    /// <summary>
    /// The last case wraps the socket error in a plain exception, so the classifier has to look
    /// through inner exceptions.
    /// </summary>
    public static TheoryData<Exception, SailPlayFailureReason> ClassifiedExceptions => new()
    {
        { new TaskCanceledException(), SailPlayFailureReason.Timeout },
        { new SocketException(), SailPlayFailureReason.Connection },
        { new Exception("outer", new SocketException()), SailPlayFailureReason.Connection }
    };

    [Theory]
    [MemberData(nameof(ClassifiedExceptions))]
    public void TryClassifyException_ClassifiesByType(Exception exception, SailPlayFailureReason expected)
    {
        Assert.True(SailPlayAvailabilityClassifier.TryClassifyException(exception, out var reason));
        Assert.Equal(expected, reason);
    }

    [Fact]
    public void TryClassifyException_RejectsPlainAndMissingException()
    {
        Assert.False(SailPlayAvailabilityClassifier.TryClassifyException(new Exception("x"), out _));
        // A plain exception with no known inner cause, and a null one, both give false.
        Assert.False(SailPlayAvailabilityClassifier.TryClassifyException(null, out _));
    }

    [Fact]
    public void TryClassifyFailure_HandlesMissingAndTimedOutResponses()
    {
        // A null response counts as a Configuration failure; the casts pick the plain and the
        // typed overload.
        Assert.True(SailPlayAvailabilityClassifier.TryClassifyFailure((RestResponse)null, out var missing));
        Assert.Equal(SailPlayFailureReason.Configuration, missing);
        Assert.True(SailPlayAvailabilityClassifier.TryClassifyFailure((RestResponse<CustomVarsResponse>)null, out var typedMissing));
        Assert.Equal(SailPlayFailureReason.Configuration, typedMissing);
        // A TimedOut status alone, with no exception set, is enough to classify as Timeout.
        var timedOut = new RestResponse { ResponseStatus = ResponseStatus.TimedOut };
        Assert.True(SailPlayAvailabilityClassifier.TryClassifyFailure(timedOut, out var reason));
        Assert.Equal(SailPlayFailureReason.Timeout, reason);
    }
}
