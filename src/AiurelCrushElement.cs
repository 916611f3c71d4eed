using UnityEngine;
using DG.Tweening;

/// <summary>
///     Elementul crush aiurel.
/// </summary>
public class AiurelCrushElement : CrushCandyElement
{
    /// <summary>
    ///     Referinta catre gameobject.
    /// </summary>
    public GameObject explosionObject;

    /// <summary>
    ///     Referinta catre animatia explosiei.
    /// </summary>
    public Animator explosionAnimation;

    /// <summary>
    ///     Referinta catre event-ul exploziei.
    /// </summary>
    public ExplosionEvent explosionEvent;

    /// <summary>
    ///     Referinta catre spritul candy-ului.
    /// </summary>
    private SpriteRenderer sRenderer;

    /// <summary>
    ///     Miscarea "tremurat" pe pozitia x.
    /// </summary>
    private Tweener shakePosition;

    /// <summary>
    ///     Miscarea "tremurat" pe rotatie.
    /// </summary>
    private Tweener shakeRotation;

    /// <summary>
    ///     Metoda de initializari pentru referinte.
    /// </summary>
    private void Awake()
    {
        sRenderer = this.gameObject.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    ///     Explodarea candy-ului.
    /// </summary>
    public override void Explode()
    {
        // Turning off matching and marking it blocking keeps the board from using this candy again
        // while its explosion plays.
        matchable = false;
        isBlocking = true;
        sRenderer.enabled = false;
        explosionObject.SetActive(true);
        explosionAnimation.enabled = true;
    }

    /// <summary>
    ///     Metoda pentru cand ceva este selectat.
    /// </summary>
    public override void Selected()
    {
        // SetLoops(-1) shakes forever; only UnSelected stops it, so each Selected call must be
        // paired with an UnSelected, or a second call leaves the first tweens running.
        shakePosition = this.transform.DOShakePosition(0.5f, new Vector3(0, 0.08f), 1, 200, false, true).SetEase(Ease.Linear).SetLoops(-1);
        shakeRotation = this.transform.DOShakeRotation(0.2f, new Vector3(0, 0, 10f), 1, 200, true).SetEase(Ease.Linear).SetLoops(-1);
    }

    /// <summary>
    ///     Metoda cand ceva este deselectat.
    /// </summary>
    public override void UnSelected()
    {
        if (shakePosition != null)
        {
            // Going back to time 0 before Kill(true) puts the candy back in its resting position
            // and rotation.
            shakePosition.Goto(0, false);
            shakePosition.Kill(true);
        }

        if (shakeRotation != null)
        {
            shakeRotation.Goto(0, false);
            shakeRotation.Kill(true);
        }

        shakePosition = null;
        shakeRotation = null;
    }

    /// <summary>
    ///     Faza de animatie de cand se scot aleatoriu candy-uri.
    /// </summary>
    public override bool BottomedOut()
    {
        // Only candies with type above 4 leave the board this way; others return false and remain.
        if (type > 4)
        {
            Vector3[] stg = { new Vector3(-0.7458082f, -4.819166f, 0), new Vector3(-4.991108f, -5.028747f, 0), new Vector3(-7.89f, -3.87f, 0) };
            Vector3[] sus = { new Vector3(-0.7458082f, -4.819166f, 0), new Vector3(-4.991108f, -5.028747f, 0), new Vector3(-7.89f, -3.87f, 0) };
            Vector3[] dreapta = { new Vector3(-0.7458082f, -4.819166f, 0), new Vector3(-4.991108f, -5.028747f, 0), new Vector3(-7.89f, -3.87f, 0) };
            Vector3[] jos = { new Vector3(-0.7458082f, -4.819166f, 0), new Vector3(-4.991108f, -5.028747f, 0), new Vector3(-7.89f, -3.87f, 0) };
            Vector3[] spawnFromTop = { new Vector3(-0.7458082f, -4.819166f, 0), new Vector3(-4.991108f, -5.028747f, 0), new Vector3(-7.89f, -3.87f, 0) };
            Vector3[] spawnFromDown = { new Vector3(-0.7458082f, -4.819166f, 0), new Vector3(-4.991108f, -5.028747f, 0), new Vector3(-7.89f, -3.87f, 0) };
            Vector3[] spawnFromLeft = { new Vector3(-0.7458082f, -4.819166f, 0), new Vector3(-4.991108f, -5.028747f, 0), new Vector3(-7.89f, -3.87f, 0) };
            Vector3[] spawnFromRight = { new Vector3(-0.7458082f, -4.819166f, 0), new Vector3(-4.991108f, -5.028747f, 0), new Vector3(-7.89f, -3.87f, 0) };
            // All eight paths hold the same points, so which entry is picked does not change the
            // motion.
            Vector3[][] paths = { stg, sus, dreapta, jos, spawnFromTop, spawnFromDown, spawnFromLeft, spawnFromRight };

            // Detaching from the parent makes the path coordinates world positions, so the move is
            // not affected by the board's transform.
            transform.parent = null;
            transform.DOMove(new Vector3(0, -3.65f), 0.7f);
            // type - 4 must stay under 8, so type may go up to 11; DOMove and DOPath both drive
            // position, running over the same 0.7 s.
            transform.DOPath(paths[type - 4], 2, PathType.CatmullRom, PathMode.TopDown2D, 10).OnComplete(doneMove);
            transform.DOScale(Vector3.zero, 2).SetEase(Ease.Linear);

            return true;
        }

        return false;
    }

    private void doneMove()
    {
        // The candy is destroyed only after the 2 s path ends, at the same time its scale tween
        // reaches zero.
        Destroy(this.gameObject);
    }
}
