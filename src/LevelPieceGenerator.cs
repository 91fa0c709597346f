using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the pieces of a level: obstacles from a pool (hidden ones are reused), walls, wind
/// generators and pins as new copies of their prefabs.
/// </summary>
public class LevelPieceGenerator : MonoBehaviour
{
    /// <summary>
    /// One per theme; sprites are indexed by piece id.
    /// </summary>
    public PieceSpriteContainer[] containers;

    public GameObject piecePrefab;
    public GameObject wallPrefab;
    public GameObject windGeneratorPrefab;
    public GameObject pinPrefab;

    public Transform piecesParent;

    private PieceSpriteContainer currentContainer;
    private List<GameObject> pool = new List<GameObject>();

    public static LevelPieceGenerator instance;
    void Awake()
    {
        instance = this;
    }

    public void SetPieceSpriteTypeAndContainer(PieceSpriteType type)
    {
        for (int i = 0; i < containers.Length; i++)
        {
            if (containers[i].type == type)
            {
                currentContainer = containers[i];
            }
        }
    }

    public GameObject GetPiece(uint id)
    {
        GameObject piece;
        if (pool.Count > 0)
        {
            piece = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            piece.SetActive(true);
        } else
        {
            piece = Instantiate(piecePrefab, piecesParent);
        }

        piece.GetComponent<SpriteRenderer>().sprite = currentContainer.sprites[id];
        piece.GetComponent<PieceID>().id = (int)id;
        return piece;
    }

    public GameObject GetWall()
    {
        return Instantiate(wallPrefab, piecesParent);
    }

    public GameObject GetWindGenerator()
    {
        return Instantiate(windGeneratorPrefab, piecesParent);
    }

    public GameObject GetPin()
    {
        return Instantiate(pinPrefab, piecesParent);
    }

    public void ResetAPiece(GameObject piece)
    {
        piece.SetActive(false);
        pool.Add(piece);
    }
}
