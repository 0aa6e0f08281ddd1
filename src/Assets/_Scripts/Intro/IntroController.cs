/*
 * Fades the sprite's alpha down to clear, waits one second, fades it back up to opaque, then loads
 * "G1".
 */
namespace Assets._Scripts.Intro
{
    using System.Collections;
    using UnityEngine;

    class IntroController: MonoBehaviour
    {
        private const int Speed = 4;
        private SpriteRenderer _darkRenderer;
        private const string NextLevelName = "G1";
        private void Start()
        {
            _darkRenderer = GetComponent<SpriteRenderer>();
            StartCoroutine(_GoodMorning());
        }

        private IEnumerator _GoodMorning()
        {
            var targetColor = new Color(1, 1, 1, 0);
            while (_darkRenderer.color.a > 0.1f)
            {
                // Each frame covers Speed·deltaTime of the remaining gap, about 0.067 at 60 fps.
                // Alpha therefore approaches 0 without reaching it, so the loop stops at 0.1 and
                // snaps the rest.
                _darkRenderer.color = Color.Lerp(_darkRenderer.color, targetColor, Speed*Time.deltaTime);
                yield return null;
            }
            _darkRenderer.color = targetColor;
            yield return new WaitForSeconds(1);
            StartCoroutine(_GoodNight());
        }

        private IEnumerator _GoodNight()
        {
            var targetColor = new Color(1, 1, 1, 1);
            // The scene loads once alpha passes 0.9, with no final snap to fully opaque.
            while (_darkRenderer.color.a < 0.9f)
            {
                _darkRenderer.color = Color.Lerp(_darkRenderer.color, targetColor, Speed*Time.deltaTime);
                yield return null;
            }
            Application.LoadLevel(NextLevelName);
        }
    }
}
