/// <summary>
/// Names the popup theme; popup uses it in sprite folder paths and picks text colour to contrast.
/// </summary>
public enum ColorPopUp {
    black,
    white
}
