/// <summary>
/// Lists named event identifiers in a fixed order, from DestroyStarted through to
/// GetPistitionToInstance.
/// </summary>
public enum EventsName
{
    DestroyStarted,
    EnterToDestroy,
    StepOne,
    StepTwo,
    EndDestroy,
    Reset,
    Clean,
    GetPistitionToInstance
}
