/*
 * Two small choices: how an acquisition runs and which time unit applies.
 */
namespace CalriRen
{
    public enum AcquisitionTypes { Continuous, Timed }

    public enum TimeUnit { secs, mins, hours }
}
