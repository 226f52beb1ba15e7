/// <summary>
/// Names keyboard keys and mouse inputs, with None as 0; later members take consecutive implicit
/// values, so inserting one shifts all after it.
/// </summary>
public enum KeyboardInputId
{
	None = 0,
	A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	UpArrow, DownArrow, LeftArrow, RightArrow,
	Space, Enter, Escape, Tab, Backspace, Delete, CapsLock, Semicolon,
	LeftShift, RightShift, LeftControl, RightControl, LeftCtrl, RightCtrl, LeftAlt, RightAlt, AltGr,
	LeftCommand, RightCommand, LeftWindows, RightWindows,
	LeftButton, MiddleButton, RightButton, Scroll,
}
