/*
 * Draws a polyline at start from the child points under "Points". Each pair of neighbouring points
 * gets a clone of the "Image" child, stretched and rotated to join them. Every point except the
 * first gets a clone of the "Dot" child.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonLine : MonoBehaviour 
    {
        void Start () 
        {
            var dotPrefabSource = transform.Find("Dot").gameObject;
            var imagePrefabSource = transform.Find("Image").gameObject;
            var pointParent = transform.Find("Points");
            var imageParent = transform.Find("Images");
            var dotParent = transform.Find("Dots");
            // With fewer than two points there is no segment, so nothing is drawn.
            if (pointParent.childCount < 2) return;
            for (int index = 0; index < pointParent.childCount - 1; index++)
            {               
                var point1 = pointParent.GetChild(index).GetComponent<RectTransform>().anchoredPosition;
                var point2 = pointParent.GetChild(index + 1).GetComponent<RectTransform>().anchoredPosition;
                var delta = point2 - point1;
                // Example: points (0,0) and (3,4) give a delta of (3,4), an angle of about 53.13
                // degrees and a distance of 5. The segment clone is therefore 5 wide, turned 53.13
                // degrees and placed at (0,0).
                var angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
                var distance = Vector2.Distance(point1, point2);
                var image = Instantiate(imagePrefabSource, imageParent);
                image.SetActive(true);
                var rt = image.GetComponent<RectTransform>();
                var size = rt.sizeDelta;
                size.x = distance;
                rt.sizeDelta = size;
                // Rotate adds to whatever rotation the clone already has from the template.
                rt.Rotate(new Vector3(0f, 0f, angle));
                rt.anchoredPosition = point1;
                // The start of every segment after the first gets a dot, and the last segment also
                // adds one at its end, so each interior point and the final point are marked
                // exactly once.
                if (index > 0)
                {
                    var dot = Instantiate(dotPrefabSource, dotParent);               
                    dot.SetActive(true);
                    dot.GetComponent<RectTransform>().anchoredPosition = point1;
                }
                if (index == pointParent.childCount - 2)
                {
                    var dot = Instantiate(dotPrefabSource, dotParent);               
                    dot.SetActive(true);
                    dot.GetComponent<RectTransform>().anchoredPosition = point2;
                }
            }
        }
    }
}
