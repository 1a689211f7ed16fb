/*
 * Builds a text report of elapsed times. The constructor starts a stopwatch, and each LogTime call
 * appends the milliseconds since the previous call or since construction, then restarts the watch.
 * LogToConsole appends the running total and prints the report.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TimingLogger
{
    private Stopwatch _storwatch;
    private float _totalTime;
    private string _log;

    public TimingLogger(string topicName)
    {
        _log = string.Format("---{0}---\n", topicName);
        _storwatch = new Stopwatch();
        _storwatch.Start();
        _totalTime = 0;
    }

    public void LogTime(string subActionName)
    {
        float time = (float) _storwatch.Elapsed.TotalMilliseconds;
        _log += string.Format("{0}: {1}ms\n", subActionName, time);
        _storwatch.Reset();
        _storwatch.Start();
        _totalTime += time;
    }

    public void LogToConsole()
    {
        // The log is never cleared, so a second call appends a second total line below the first.
        _log += string.Format("total: {0}ms", _totalTime);
        Debug.Log(_log);
    }
}
