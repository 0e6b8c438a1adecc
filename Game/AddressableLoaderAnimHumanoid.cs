using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Swaps a character model under playerTransform and drives it with the parent Animator, picking
/// the controller by the same index.
/// </summary>
public class AddressableLoaderAnimHumanoid : MonoBehaviour
{
    [Header("Character References")]
    [SerializeField] private List<AssetReference> characterReferences;
    [SerializeField] private List<RuntimeAnimatorController> animatorControllers;

    [SerializeField] private Animator mainAnimator; // プレイヤーの親にいるアニメーター
    [SerializeField] private Transform playerTransform; // プレイヤーの親

    private GameObject currentCharacter;
    private AsyncOperationHandle<GameObject> loadHandle;

    public void LoadCharacterByIndex(int index)
    {
        // The previous model is released before the next load starts, so only one model sits under
        // the player at a time; a load still under way is released too, so its model never appears.
        if (loadHandle.IsValid())
        {
            // 以前のキャラクターとそのハンドルを解放し、ロードを初期化する
            Addressables.Release(loadHandle);
            currentCharacter = null;
        }

        // キャラクターモデルをロード
        loadHandle = characterReferences[index].InstantiateAsync(playerTransform.position, playerTransform.rotation, null);
        // The index is captured so the completion handler picks the matching animator controller.
        loadHandle.Completed += (AsyncOperationHandle<GameObject> handle) => OnCharacterLoaded(handle, index);
    }

    private void OnCharacterLoaded(AsyncOperationHandle<GameObject> obj, int index)
    {
        if (obj.Status == AsyncOperationStatus.Succeeded)
        {
            // ロードされたキャラクターをインスタンス化し、親を設定
            currentCharacter = obj.Result;
            // After parenting, local position and rotation are reset so the model sits exactly at
            // the player's origin.
            currentCharacter.transform.SetParent(playerTransform);
            currentCharacter.transform.localPosition = Vector3.zero;
            currentCharacter.transform.localRotation = Quaternion.identity;

            // ロードされたキャラクターのAnimatorを取得
            Animator loadedAnimator = currentCharacter.GetComponent<Animator>();

            if (loadedAnimator != null)
            {
                // 新しいAnimatorControllerを適用し、Avatarを親の既存Animatorにコピー
                if (index < animatorControllers.Count && animatorControllers[index] != null)
                {
                    mainAnimator.runtimeAnimatorController = animatorControllers[index];
                }
                
                mainAnimator.avatar = loadedAnimator.avatar;

                // Animatorのリバインドでキャッシュをクリア
                mainAnimator.Rebind();
                mainAnimator.Update(0);
                Debug.Log("Animator rebind completed with new character model.");

            }
            else
            {
                Debug.LogError("Loaded character does not have an Animator component.");
            }
        }
        else
        {
            Debug.LogError("Failed to load character from Addressables.");
        }
    }

    private void OnDestroy()
    {
        // アドレッサブルのハンドルを解放
        if (loadHandle.IsValid())
        {
            // Each earlier handle was released when a new load replaced it, so only the latest is
            // left.
            Addressables.Release(loadHandle);
        }
    }
}
