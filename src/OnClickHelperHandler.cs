/// <summary>
/// Parameterless click callback raised through UIButtonHelper's clickListener event.
/// </summary>
public delegate void OnClickHelperHandler();
