/// <summary>
/// Button actions, with None as 0 for a button without one.
/// </summary>
public enum UIButtonType {
     None,
     ToPostOffice,
     ToIntro,
     Next,
     BackPOMainScene,
     HeadButton,
     ToMap
}
