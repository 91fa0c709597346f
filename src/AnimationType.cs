/// <summary>
/// Three animation states; roll is value 0, jump 1 and idle 2.
/// </summary>
public enum AnimationType { roll, jump, idle };
