using UnityEngine;

public class scale_Image : MonoBehaviour {

	// Use this for initialization
	void Start () {
        transform.localScale = new Vector3(1f, 1f, 1f);
        var spriteRenderer = GetComponent<SpriteRenderer>();
        float width = spriteRenderer.sprite.bounds.size.x;
        float height = spriteRenderer.sprite.bounds.size.y;

        // the world height in units  
        var worldScreenHeight = Camera.main.orthographicSize * 2.0f;

        // the world width, using current unit height and current aspect ratio  
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        // update the scale of the object as:  
        // new object scale = (world unit dimension) / (sprite dimension in unit size 1) 

        // width calculaation
        Vector3 sca = transform.localScale;
        sca.x = worldScreenWidth / width;
        transform.localScale = sca;

        // height calculaation
        Vector3 scal = transform.localScale;
        scal.y = worldScreenHeight / height;
        transform.localScale = scal;
    }


}
