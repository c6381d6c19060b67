namespace VBOXLapTimer2.WPF.ViewModels;

/// <summary>
/// A view model that the synchroniser flushes to the domain model and reloads from it.
/// </summary>
public interface IExternallyCoordinatedViewModel
{
    void FlushToDomainModel();

    void LoadFreshDomainModel();
}
