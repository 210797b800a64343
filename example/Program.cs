/*
 * Command-line front end for the activation helpers: "generate" prints a code bound to a MAC
 * address, dated when a yyyy-MM-dd argument follows, and "check" prints whether a code matches a
 * MAC and its expiry.
 */
#region

using System;
using Activator = LorlaLix.Security.Activator;

#endregion

// generate <mac> [yyyy-MM-dd] | check <code> <mac>
var command = args.Length > 0 ? args[0] : "";
if (command == "generate")
{
    Console.WriteLine(args.Length > 2
        ? Activator.GenerateActivateCode(args[1], DateTime.Parse(args[2]))
        : Activator.GenerateActivateCode(args[1]));
}
else if (command == "check")
{
    Console.WriteLine("valid: " + Activator.IsEqual(args[1], args[2]));
    // A permanent code, or text that does not decode, prints yesterday's date here.
    Console.WriteLine("expires: " + Activator.GetExpirationDateFromActivateCode(args[1]).ToString("yyyy-MM-dd"));
}
else
{
    Console.WriteLine("usage: generate <mac> [yyyy-MM-dd] | check <code> <mac>");
}
