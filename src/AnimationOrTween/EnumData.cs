/*
 * Shared enums for tween direction, when tweened objects are disabled or enabled, which UI event
 * fires a tween, the player's animation state and the two skill kinds.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    public enum Trigger
    {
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

/// <summary>
/// 玩家使用的动画状态
/// </summary>
enum PlayerState
{
    IDLE,
    MOVE,
};


public enum SkillType
{
    /// <summary>
    /// The implicit values RECOVER = 0 and DAMAGE = 1 are matched against the numeric skillType in
    /// the skill table when SkillLoadData picks the class to build.
    /// </summary>
    RECOVER,
    DAMAGE,
}
