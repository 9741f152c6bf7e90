using UnityEngine;

/// <summary>
/// 靶子破碎特效: InitAnimation readies it for the piece being shown, PlayAnimation breaks that piece.
/// Built inside Global's constructor (PieceManager's field), so it touches Global only in its methods.
/// </summary>
public class BoomAnimation
{
    private static GameObject boomPrefab;
    private GameObject boom;
    private Piece piece;

    public void InitAnimation()
    {
        piece = TSingleton<Global>.Singleton.m_GameManager.pieceManager.GetCurrentPiece();
        if (boomPrefab == null)
        {
            boomPrefab = Resources.Load<GameObject>("Effect/ani_boom/ani_boom");
        }
        if (boom == null)
        {
            boom = Object.Instantiate(boomPrefab);
        }
        boom.SetActive(false);
    }

    /// <summary>
    /// The piece's own sprite vanishes and the effect plays in its place; the stuck knives fly off on their own.
    /// </summary>
    public void PlayAnimation()
    {
        if (piece == null || boom == null)
        {
            return;
        }
        boom.transform.position = piece.transform.position;
        boom.SetActive(true);
        boom.GetComponent<ParticleSystem>().Play();
        piece.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    public void DestoryBoom()
    {
        if (boom != null)
        {
            Object.Destroy(boom);
        }
        boom = null;
        piece = null;
    }
}
