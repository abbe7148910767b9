/// <summary>
/// Five flow-event kinds; Ok is zero, the default value.
/// </summary>
public enum FlowEventType { Ok, YesNo, Notification, OpenGraph, Achievement }
