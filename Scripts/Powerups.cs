/// <summary>
/// Kinds of pickup that Player's trigger handler switches on when collecting.
/// </summary>
public enum Powerups
{
    Snowflake = 0,
    Dash = 1,
    WallJump = 2,
    Stomp = 3,
    DoubleJump = 4
}
