// Stand-in for the maker's Racelogic.Core library: the encrypted-signal editor's view model. The
// program only registers one; encrypted signals are never opened for editing.
namespace Racelogic.Core.Editor;

public class EncryptedSignalEditorViewModel;
