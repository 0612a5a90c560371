/*
 * Spawns floating damage numbers as children of this object. Crits build the number from digit
 * sprites on a prefab with children named 0, 1, 2 and so on, placed at a random offset near the
 * target and destroyed after 0.4 seconds. Other text is a UI Text clone at the target, which its
 * Texts component animates and removes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextControl : MonoBehaviour
{
    public GameObject textPrecast;
    public GameObject textss;
    public Sprite[] sprites;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CreateText(GameObject master,string str,Color color,float size,bool crit=false)
    {

        if (crit)
        {
            Vector3 pos = master.transform.position;
            // Offset x lies in [-1.2, 0.2) and y in [0.5, 1.5), so crits land mostly above and
            // left of the target.
            pos = pos + new Vector3(Random.Range(-1.2f, 0.2f), Random.Range(0.5f, 1.5f), 0);
            GameObject cl = Instantiate(textss, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
            cl.transform.SetParent(this.transform);

            float rand = Random.Range(0.25f, 0.3f);

            cl.transform.localScale = new Vector3(rand, rand, 1);

            
            cl.GetComponent<CritNumberControl>().SetTargetSize(rand * 2f);

            int leng = str.Length;
            for(int n = 0; n < leng; n++)
            {
                cl.transform.Find(n.ToString()).GetComponent<Image>().enabled = true;

                // Every character must be a digit: "125" enables children 0 to 2 with sprites 1, 2
                // and 5, while a decimal point or minus sign makes int.Parse throw.
                int i = int.Parse(str[n].ToString());
                cl.transform.Find(n.ToString()).GetComponent<Image>().sprite = sprites[i];
                
            }
            Destroy(cl, 0.4f);

            
            return;
        }
        GameObject cloneText = Instantiate(textPrecast, master.transform.position, Quaternion.identity);

        cloneText.GetComponent<Text>().text = str;
        cloneText.GetComponent<Text>().color = color;
        cloneText.transform.SetParent(this.transform);

        cloneText.transform.localScale = new Vector3(size, size, 1);
     
    }

    public void CreateText(GameObject master, string str, Color color)
    {
        GameObject cloneText = Instantiate(textPrecast, master.transform.position, Quaternion.identity);

        cloneText.GetComponent<Text>().text = str;
        cloneText.GetComponent<Text>().color = color;
        cloneText.transform.SetParent(this.transform);

       

        // Starter switches the clone to rising straight up instead of the default spreading
        // motion.
        cloneText.transform.localScale = new Vector3(2, 2, 1);

        cloneText.GetComponent<Texts>().Starter();
    }
}
