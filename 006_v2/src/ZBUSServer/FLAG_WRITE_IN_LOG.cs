/*
 * Three log-writing modes, numbered 0 to 2 in declaration order.
 */
namespace ZBUSServer
{
    public enum FLAG_WRITE_IN_LOG { NO_WRITE, WRITE_ALL, ONE_EMPTY_SR }
}
