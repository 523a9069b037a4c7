/*
 * Turns RestSharp failures that mean SailPlay could not be reached into responses carrying a
 * SailPlayNotAvailableException. ProcessAvailabilityState asks TryClassifyFailure for a reason.
 * TryClassifyFailure checks for a null response, then a TimedOut status, then hands the response's
 * exception to TryClassifyException. TryClassifyException walks down the inner exceptions until
 * one matches. If no reason is found, the caller's response is left as it was. If one is found,
 * the response is swapped through the ref parameter.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Clients.SailPlay.Enums;
using Clients.SailPlay.Exceptions;
using RestSharp;

namespace Clients.SailPlay.Helpers;

/// <summary>
/// Translates RestSharp transport failures into explicit SailPlay availability failures.
/// </summary>
public static class SailPlayAvailabilityClassifier
{
    public static void ProcessAvailabilityState(ref RestResponse response)
    {
        if (!TryClassifyFailure(response, out var reason))
        {
            return;
        }

        // The enum name becomes the prefix, so a Timeout reason with ErrorMessage "x" gives
        // "Timeout problem. x". A null response gives "Configuration problem. " with an empty
        // tail.
        var message = $"{reason} problem. {response?.ErrorMessage}";

        // The replacement sets only the two error fields; status, content and data from the
        // original response are not carried over.
        response = new RestResponse
        {
            ErrorException = new SailPlayNotAvailableException(message, response?.ErrorException),
            ErrorMessage = message
        };
    }

    public static void ProcessAvailabilityState<TEntity>(ref RestResponse<TEntity> response)
        where TEntity : class
    {
        if (!TryClassifyFailure(response, out var reason))
        {
            return;
        }

        var message = $"{reason} problem. {response?.ErrorMessage}";

        // Same replacement as the non-generic overload. The new typed response has no deserialized
        // data.
        response = new RestResponse<TEntity>
        {
            ErrorException = new SailPlayNotAvailableException(message, response?.ErrorException),
            ErrorMessage = message
        };
    }

    public static bool TryClassifyFailure(RestResponse response, out SailPlayFailureReason reason)
    {
        reason = default;

        // A missing response is treated as a configuration failure rather than a transport one.
        if (response == null)
        {
            reason = SailPlayFailureReason.Configuration;
            return true;
        }

        if (response.ResponseStatus == ResponseStatus.TimedOut)
        {
            reason = SailPlayFailureReason.Timeout;
            return true;
        }

        // Any other status, including Error, is judged only by the attached exception. A null
        // exception yields false.
        return TryClassifyException(response.ErrorException, out reason);
    }

    public static bool TryClassifyFailure<T>(RestResponse<T> response, out SailPlayFailureReason reason)
    {
        reason = default;

        if (response == null)
        {
            reason = SailPlayFailureReason.Configuration;
            return true;
        }

        if (response.ResponseStatus == ResponseStatus.TimedOut)
        {
            reason = SailPlayFailureReason.Timeout;
            return true;
        }

        return TryClassifyException(response.ErrorException, out reason);
    }

    public static bool TryClassifyException(Exception exception, out SailPlayFailureReason reason)
    {
        reason = default;

        if (exception == null)
        {
            return false;
        }

        // TaskCanceledException derives from OperationCanceledException, so any cancellation is
        // reported as a timeout.
        if (exception is TimeoutException
            or TaskCanceledException
            or OperationCanceledException)
        {
            reason = SailPlayFailureReason.Timeout;
            return true;
        }

        // WebException statuses not listed here fall through to the socket check and then to the
        // inner-exception search.
        if (exception is WebException webException)
        {
            switch (webException.Status)
            {
                case WebExceptionStatus.Timeout:
                    reason = SailPlayFailureReason.Timeout;
                    return true;
                case WebExceptionStatus.NameResolutionFailure:
                    reason = SailPlayFailureReason.Dns;
                    return true;
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.ConnectionClosed:
                    reason = SailPlayFailureReason.Connection;
                    return true;
            }
        }

        if (exception is SocketException)
        {
            reason = SailPlayFailureReason.Connection;
            return true;
        }

        // Recursion stops at the innermost exception. For example, a wrapper whose inner exception
        // is a SocketException is classified as Connection.
        return exception.InnerException != null && TryClassifyException(exception.InnerException, out reason);
    }
}
