/// <summary>
/// Two colour choices; white is listed first, so it is the default value when unset.
/// </summary>
public enum PerfectColors_Enum{white,gray};
