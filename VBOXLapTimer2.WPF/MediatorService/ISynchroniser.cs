namespace VBOXLapTimer2.WPF.MediatorService;

using VBOXLapTimer2.WPF.ViewModels;

/// <summary>
/// Flushes the registered view models to the domain model and reloads them from it.
/// </summary>
public interface ISynchroniser
{
    void SaveToDomain();

    void LoadFromDomain();

    bool RequestAdd(IExternallyCoordinatedViewModel viewModel);

    bool RequestRemove(IExternallyCoordinatedViewModel viewModel);
}
