/*
 * Declares a delegate with the usual event-handler shape: a sender object plus
 * UserActionEventArgs.
 */
namespace Talmevel.Server.Services
{
    public delegate void UserActionConstructDelegate(object sender, UserActionEventArgs e);
}
