// Stand-in for the Amplitude analytics SDK: keeps each event in memory for the host and the tests
// to read, and writes one line for it to standard output. No network.
using System;
using System.Collections.Generic;
using System.Linq;

public class Amplitude
{
    public static readonly Amplitude Instance = new Amplitude();

    public readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

    public void logEvent(string eventType, IDictionary<string, object> eventProperties)
    {
        events.Add(new KeyValuePair<string, IDictionary<string, object>>(eventType, eventProperties));
        Console.WriteLine("Amplitude: " + eventType + " {" + string.Join(", ", eventProperties.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
