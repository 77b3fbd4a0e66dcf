/*
 * Create spawns the prefab held by Game.Handle on the overlay canvas and sets its text. Update
 * then raises it and fades its alpha from 1 to 0 by LifeTimer's elapsed fraction, destroying it
 * once Tick reports true.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    public Text Text;
    public float AscendSpeed = 100.0f;
    public timer LifeTimer;

    public static void Create(string Content)
    {
        FloatingText FT = Object.Instantiate(Game.Handle.FloatingTextAsset, Game.Handle.OverlayCanvas.transform);
        FT.Text.text = Content;
    }

    void Update()
    {
        if (LifeTimer.Tick())
        {
            Destroy(gameObject);
            return;
        }

        Color C = Text.color;
        C.a = Mathf.Lerp(1.0f, 0.0f, LifeTimer.Elapsed / LifeTimer.Duration);
        Text.color = C;

        transform.position += new Vector3(0.0f, AscendSpeed, 0.0f) * Time.deltaTime;
    }
}
