/// <summary>
/// Serializable enum of four piece sprite styles, with wooden as value 0.
/// </summary>
[System.Serializable]
public enum PieceSpriteType { wooden, ice, lego, rock };
