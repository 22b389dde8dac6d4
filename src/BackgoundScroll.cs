using UnityEngine;

public class BackgoundScroll : MonoBehaviour
{
  public Renderer Render;
  public float Speed = 1;

  private readonly string _mainTex = "_MainTex";

  private void OnEnable()
  {
    // Restarts scrolling from a zero offset each time the component is enabled.
    Render.material.SetTextureOffset(_mainTex, Vector2.zero);
  }

  private void Update()
  {
    // Each frame, adds GameSpeed × Speed × deltaTime upward to the current texture offset.
    Render.material.SetTextureOffset(_mainTex, GameController.GameSpeed * Speed * Vector2.up * Time.deltaTime + Render.material.GetTextureOffset(_mainTex));
  }
}
