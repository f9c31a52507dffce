/*
 * Places pooled footstep markers and plays a step sound. A FootStep is free while it is hidden;
 * when none is free, one is instantiated from the prefab and added to pool slot 0.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlayerFootStep : MonoBehaviour, ItemPool<FootStep>.IsItemAvailable
{
    [SerializeField] private AudioClip footstepAudioEffect;
    [SerializeField] private GameObject footStepPrefab;

    private ItemPool<FootStep> footsteps;

    public bool IsItemAvailable(FootStep item)
    {
        return !item.IsVisible;
    }

    private void Awake()
    {
        footsteps = new ItemPool<FootStep>(1, 10, this);
    }

    public void SetFoodStepOn(Transform place, Vector3 stepPoint)
    {
        var footStep = footsteps.GetAvailableItem(0);

        if(footStep == null)
        {
            var go = Instantiate(footStepPrefab, place);
            footStep = go.AddComponent<FootStep>();
            footsteps.PushNewItemInstance(0, footStep);
        }

        // Height becomes the integer part plus one half: 2.8 gives 2.5, and since the cast
        // truncates toward zero, -0.3 gives 0.5.
        stepPoint.y = (int)stepPoint.y + 0.5f;

        footStep.transform.parent = place;
        footStep.IsVisible = true;
        footStep.transform.position = stepPoint;

        AudioManager.PlayEffect(footstepAudioEffect, 1f);
    }
}
