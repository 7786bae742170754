namespace AnimationOrTween
{
	/// <summary>
	/// Animation condition comparison mode.
	/// </summary>

	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

	/// <summary>
	/// Conditions that must be met in order for the target to be activated.
	/// </summary>

	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, }

	/// <summary>
	/// Condition that must be met for the target to become disabled.
	/// </summary>

	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }

	/// <summary>
	/// Trigger condition that causes the tween to play.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Members have no explicit values, so their order sets them, from OnClick 0 to
		/// OnSelectFalse 13. Reordering changes values already stored.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
