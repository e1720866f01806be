// Stand-in for the Spine Unity runtime (namespace Spine.Unity), not the real plug-in:
// SkeletonDataAsset holds a skeleton's data, SkeletonAnimation plays its animations each frame
// (nothing is drawn), SkeletonUtility gives the bone root, SpineAnimation marks animation-name fields.
using System;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// The skeleton asset: a shared engine object holding the SkeletonData, so a copy made by
    /// Instantiate points at the same asset, as in Unity.
    /// </summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public SkeletonData skeletonData;

        public static SkeletonDataAsset Create(SkeletonData data)
        {
            SkeletonDataAsset asset = new SkeletonDataAsset();
            asset.skeletonData = data;
            asset.name = data == null ? "SkeletonData" : data.name;
            return asset;
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null && !quiet)
                Debug.Log("SkeletonDataAsset " + name + " has no SkeletonData");
            return skeletonData;
        }
    }

    /// <summary>
    /// Plays the animations of its skeletonDataAsset (set by the host, as the inspector would).
    /// The skeleton and AnimationState are made on Awake, or on first use of AnimationState /
    /// Skeleton, and belong to this component alone (Instantiate does not copy them). Each Update
    /// moves the tracks on by Time.deltaTime * timeScale. Without data both stay null.
    /// </summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] private AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize();
                return state;
            }
        }

        /// <summary>Builds the skeleton and its AnimationState once data is there; true when they exist.</summary>
        public bool Initialize(bool quiet = true)
        {
            if (state != null) return true;
            if (skeletonDataAsset == null)
            {
                if (!quiet) Debug.Log(name + ": SkeletonAnimation has no skeletonDataAsset");
                return false;
            }
            SkeletonData data = skeletonDataAsset.GetSkeletonData(quiet);
            if (data == null) return false;
            skeleton = new Skeleton(data);
            state = new AnimationState(data, skeleton);
            return true;
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        protected virtual void Update()
        {
            if (Initialize())
                state.Update(Time.deltaTime * timeScale);
        }
    }

    /// <summary>Gives the skeleton's bones as Transforms: boneRoot holds a child per bone ("root" at least).</summary>
    public class SkeletonUtility : MonoBehaviour
    {
        public Transform boneRoot;

        protected virtual void Awake()
        {
            if (boneRoot == null)
            {
                // Spawn the bone hierarchy as the editor button would: a root holder and the "root" bone.
                GameObject holder = new GameObject("SkeletonUtility-Root");
                holder.transform.SetParent(transform);
                GameObject rootBone = new GameObject("root");
                rootBone.transform.SetParent(holder.transform);
                boneRoot = holder.transform;
            }
        }
    }

    /// <summary>Marks a string field as holding an animation name (an inspector aid; holds nothing).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
    }
}
