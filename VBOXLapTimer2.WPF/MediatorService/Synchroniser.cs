/*
 * Keeps a list of view models and, on request, tells each one in turn to push its edits into the
 * domain model or to reload from it. Calls run in registration order.
 */
using System.Collections.Generic;
using VBOXLapTimer2.WPF.ViewModels;

namespace VBOXLapTimer2.WPF.MediatorService;

public class Synchroniser : ISynchroniser
{
    private readonly List<IExternallyCoordinatedViewModel> ViewModels;

    public Synchroniser()
    {
        this.ViewModels = new List<IExternallyCoordinatedViewModel>();
    }

    public void SaveToDomain()
    {
        foreach (var viewModel in this.ViewModels)
        {
            viewModel.FlushToDomainModel();
        }
    }

    public void LoadFromDomain()
    {
        foreach (var viewModel in this.ViewModels)
        {
            viewModel.LoadFreshDomainModel();
        }
    }

    public bool RequestAdd(IExternallyCoordinatedViewModel viewModel)
    {
        // Duplicate registrations are refused and reported with false, so each view model is
        // flushed or reloaded once per pass.
        if (!this.ViewModels.Contains(viewModel))
        {
            this.ViewModels.Add(viewModel);
            return true;
        }

        return false;
    }

    public bool RequestRemove(IExternallyCoordinatedViewModel viewModel)
    {
        // Returns false when the view model was never registered.
        return this.ViewModels.Remove(viewModel);
    }
}
