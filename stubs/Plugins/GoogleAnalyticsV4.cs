// Stand-in for the Google Analytics plug-in (an analytics service, not here): it keeps the hits it is given, prints
// them, and DispatchHits sends (clears) the queue.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }

    public string bundleVersion;
    /// <summary>
    /// dryRun and logLevel are never read in this stub, so hits are queued and printed whatever
    /// they hold, whereas the plug-in's dryRun keeps hits from being sent.
    /// </summary>
    public bool dryRun;
    public DebugMode logLevel;

    /// <summary>Hits waiting for the next dispatch, and those sent.</summary>
    public readonly List<string> Queued = new List<string>();
    public readonly List<string> Sent = new List<string>();
    /// <summary>Values set on the tracker, by field name.</summary>
    public readonly Dictionary<string, object> Tracker = new Dictionary<string, object>();

    /// <summary>
    /// Each hit becomes one text line of its kind and its builder's key=value pairs, kept in Queued
    /// and printed, instead of being turned into a request to Google Analytics.
    /// </summary>
    void Hit(string kind, object hit)
    {
        var text = kind + " " + hit;
        Queued.Add(text);
        Console.WriteLine("[Analytics] " + text);
    }

    public void LogEvent(EventHitBuilder builder) { Hit("event", builder); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        LogEvent(new EventHitBuilder().SetEventCategory(eventCategory).SetEventAction(eventAction).SetEventLabel(eventLabel).SetEventValue(value));
    }

    public void LogScreen(string title) { Hit("screen", title); }
    public void LogTiming(TimingHitBuilder builder) { Hit("timing", builder); }
    public void LogSocial(SocialHitBuilder builder) { Hit("social", builder); }
    public void LogTransaction(TransactionHitBuilder builder) { Hit("transaction", builder); }
    public void LogException(string exceptionDescription, bool isFatal) { Hit("exception", exceptionDescription + (isFatal ? " (fatal)" : string.Empty)); }

    public void SetOnTracker(Field fieldName, object value)
    {
        Tracker[fieldName.ToString()] = value;
        Console.WriteLine("[Analytics] tracker {0} = {1}", fieldName, value);
    }

    public void SetUserIDOverride(string userID) { SetOnTracker(new Field("&uid"), userID); }

    /// <summary>
    /// Queued hits only move to Sent here and nothing leaves the process, unlike the plug-in, which
    /// sends its queued hits to Google Analytics.
    /// </summary>
    public void DispatchHits()
    {
        Sent.AddRange(Queued);
        Queued.Clear();
    }

    public void StopSession() { Hit("session", "end"); }
}

public class Field
{
    readonly string parameter;
    public Field(string parameter) { this.parameter = parameter; }
    public override string ToString() { return parameter; }
}

public static class Fields
{
    public static readonly Field CUSTOM_DIMENSION = new Field("&cd");
}

public abstract class HitBuilder<T> where T : HitBuilder<T>
{
    readonly List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();

    protected T Set(string key, object value)
    {
        values.Add(new KeyValuePair<string, object>(key, value));
        return (T)this;
    }

    public override string ToString() { return string.Join(" ", values.Select(v => v.Key + "=" + v.Value)); }
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    public EventHitBuilder SetEventCategory(string eventCategory) { return Set("category", eventCategory); }
    public EventHitBuilder SetEventAction(string eventAction) { return Set("action", eventAction); }
    public EventHitBuilder SetEventLabel(string eventLabel) { return Set("label", eventLabel); }
    public EventHitBuilder SetEventValue(long eventValue) { return Set("value", eventValue); }
}

public class TimingHitBuilder : HitBuilder<TimingHitBuilder>
{
    public TimingHitBuilder SetTimingCategory(string timingCategory) { return Set("category", timingCategory); }
    public TimingHitBuilder SetTimingName(string timingName) { return Set("name", timingName); }
    public TimingHitBuilder SetTimingInterval(long timingInterval) { return Set("interval", timingInterval); }
}

public class SocialHitBuilder : HitBuilder<SocialHitBuilder>
{
    public SocialHitBuilder SetSocialNetwork(string socialNetwork) { return Set("network", socialNetwork); }
    public SocialHitBuilder SetSocialAction(string socialAction) { return Set("action", socialAction); }
    public SocialHitBuilder SetSocialTarget(string socialTarget) { return Set("target", socialTarget); }
}

public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder>
{
    public TransactionHitBuilder SetAffiliation(string affiliation) { return Set("affiliation", affiliation); }
    public TransactionHitBuilder SetRevenue(double revenue) { return Set("revenue", revenue); }
    public TransactionHitBuilder SetCurrencyCode(string currencyCode) { return Set("currency", currencyCode); }
    public TransactionHitBuilder SetTransactionID(string transactionID) { return Set("id", transactionID); }
}
