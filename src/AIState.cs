/// <summary>
/// An enemy's two states: idle or attacking.
/// </summary>
public enum AIState { idle, attack }
