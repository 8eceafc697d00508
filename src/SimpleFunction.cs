/// <summary>
/// Callback type with no parameters and no return value, for passing plain actions.
/// </summary>
public delegate void SimpleFunction();
