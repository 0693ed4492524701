/*
 * Concrete ServerDataDialogBase with no changes, usable directly as a component.
 */
namespace Cross.Android {
	public class ServerDataDialogNormal : ServerDataDialogBase {
	}
}
