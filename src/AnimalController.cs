/*
 * Makes a clickable animal that, on its first press, raises AnimalMoved with itself, slides to
 * movePosition over animalMoveSpeed seconds and deactivates its own GameObject after
 * stayUncoveredTime.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class AnimalController : MonoBehaviour
{
    public float animalMoveSpeed = .5f;
    public Transform movePosition;
    public float stayUncoveredTime = 2f;
    public bool canClick = true;

    public event UnityAction<GameObject> AnimalMoved;

    void Start()
    {
        this.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += PhotoBombAnimalController_MouseEvent;
    }

    private void PhotoBombAnimalController_MouseEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // Cleared first, so the animal reports a click only once unless canClick is set back.
            canClick = false;
            AnimalMoved?.Invoke(target);
            target.transform.DOMove(movePosition.position, animalMoveSpeed, false).SetEase(Ease.Linear);
            StartCoroutine(ResetPosition());

        }
    }

    private IEnumerator ResetPosition()
    {
        yield return new WaitForSeconds(stayUncoveredTime);
        this.gameObject.SetActive(false);
    }
}
