/// <summary>
/// Eight flow-event actions; None is zero, the default value.
/// </summary>
public enum FlowEventAction { None, StartTutorial, ToPlay, ToShop, SetCausual, SetHardcore, SkipRemaningEvents, RateOnStore }
