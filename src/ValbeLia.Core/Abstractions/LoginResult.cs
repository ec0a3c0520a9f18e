/*
 * Login outcome record. Ok sets Success to true with the user and a null message. Fail sets it to
 * false with a null user and the message.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public sealed record LoginResult(bool Success, User? User, string? ErrorMessage)
{
    public static LoginResult Ok(User user) => new(true, user, null);
    public static LoginResult Fail(string message) => new(false, null, message);
}
