using UnityEngine;

/// <summary>
/// Which obstacle sprite a piece shows; level layouts mark their pieces with it.
/// </summary>
public class PieceID : MonoBehaviour
{
    public int id;
}
