namespace CommunicationHub;

/// <summary>
/// Byte codes 0 to 3 naming the scenario a lighting setting belongs to.
/// </summary>
public enum LightingStoringScenarios : byte
{
    ApplicationLighting = 0,
    MuteLighting = 1,
    StartupLighting = 2,
    CustomButtonLighting = 3
}
