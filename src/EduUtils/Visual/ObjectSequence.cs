using System;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows exactly one of its children. The children are the serialized list, or the direct
    /// children of the transform when the list is empty; they are gathered on first use, so the
    /// sequence works on inactive objects and prefabs whose Awake never ran.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        /// <summary>
        /// Picks a random child in Start (and raises CurrentChildChanged).
        /// </summary>
        public bool startRandom;

        [SerializeField]
        private GameObject[] sequenceChildren;

        [SerializeField]
        private uint currentChildIndex;

        private bool initialized;

        public event Action<ObjectSequence, uint> CurrentChildChanged;

        public GameObject[] children
        {
            get
            {
                Init();
                return sequenceChildren;
            }
            set
            {
                sequenceChildren = value;
                initialized = false;
            }
        }

        public uint CurrentChildIndex
        {
            get
            {
                Init();
                return currentChildIndex;
            }
        }

        /// <summary>
        /// The child shown now; null when the index is out of range.
        /// </summary>
        public GameObject CurrentChild
        {
            get
            {
                Init();
                return currentChildIndex < sequenceChildren.Length ? sequenceChildren[currentChildIndex] : null;
            }
        }

        private void Start()
        {
            if (startRandom)
                setCurrentChildIndex(UnityEngine.Random.Range(0, children.Length));
        }

        /// <summary>
        /// Shows child <paramref name="index"/>, hides the others and raises CurrentChildChanged.
        /// </summary>
        public void setCurrentChildIndex(int index)
        {
            Init();
            currentChildIndex = (uint)index;
            ShowCurrent();
            if (CurrentChildChanged != null)
                CurrentChildChanged(this, currentChildIndex);
        }

        /// <summary>
        /// Gathers the children and keeps the authored index: the serialized one, unless its child
        /// is hidden while another is shown, in which case the shown child gives the index.
        /// </summary>
        private void Init()
        {
            if (initialized)
                return;
            initialized = true;

            if (sequenceChildren == null || sequenceChildren.Length == 0)
            {
                sequenceChildren = new GameObject[transform.childCount];
                for (int i = 0; i < sequenceChildren.Length; i++)
                {
                    sequenceChildren[i] = transform.GetChild(i).gameObject;
                }
            }

            bool indexShown = currentChildIndex < sequenceChildren.Length
                && sequenceChildren[currentChildIndex] != null
                && sequenceChildren[currentChildIndex].activeSelf;
            if (!indexShown)
            {
                for (int i = 0; i < sequenceChildren.Length; i++)
                {
                    if (sequenceChildren[i] != null && sequenceChildren[i].activeSelf)
                    {
                        currentChildIndex = (uint)i;
                        break;
                    }
                }
            }
            ShowCurrent();
        }

        private void ShowCurrent()
        {
            for (int i = 0; i < sequenceChildren.Length; i++)
            {
                if (sequenceChildren[i] != null)
                    sequenceChildren[i].SetActive(i == currentChildIndex);
            }
        }
    }
}
