/// <summary>
/// A dialog run by DialogManager; cancelAction runs when it is closed with its action.
/// </summary>
public interface MonoDialog {
	void cancelAction();
}
