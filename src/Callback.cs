/// <summary>
/// Parameterless, void-returning delegate for handing over code to run later.
/// </summary>
public delegate void Callback();
