/*
 * Swaps this object's texture and plays audio clips, and SendMessage stops the game's animation
 * before calling SwitchSide.
 */
using UnityEngine;

public class PokeBunnyAnim : GalmeraBehaviour
{
    public PokeBunnyGame m_PokeBunnyGame;

    void SwitchTexture(Texture tex)
    {
        renderer.material.mainTexture = tex;
    }

    private void PlayAudioOneShot(AudioClip clip)
    {
        AudioManager.Instance.PlayAudioClip(clip, 0);
    }

    private void SendMessage()
    {
        m_PokeBunnyGame.animation.Stop();
        m_PokeBunnyGame.SwitchSide();
    }
}
