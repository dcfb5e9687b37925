/*
 * Log levels numbered in declared order, from All at 0 to None at 5.
 */
namespace BestHTTP.Logger
{
    public enum Loglevels
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None,
    }
}
