/*
 * The Obvobex.AGUI widgets call the input, string and math helpers and the bitmap-font reader by
 * their plain names; the same classes stand under the ACCESS names, so the plain names point there.
 */
global using InputManager = AccessInputManager;
global using StringUtil = AccessStringUtil;
global using MathUtil = AccessMathUtil;
global using BmFont = AccessBmFont;
