/*
 * Named object pool built from this object's children. Each child is a category: its first child
 * is the template and its other children are ready instances. Pop hands out an inactive instance,
 * cloning the template under the same parent when none is free. Return deactivates an instance and
 * marks it free. Init must run before Pop or Return, and InitForEditor fills only the templates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonoPull : MonoBehaviour
{
    public static MonoPull Instance;
    private Dictionary<string, List<PullNode>> hash;
    private Dictionary<string, GameObject> templates;

    public void Init() {
        Instance = this;
        hash = new Dictionary<string, List<PullNode>>();
        templates = new Dictionary<string, GameObject>();

        for (int i = 0; i < transform.childCount; i++) {
            var tr_category = transform.GetChild(i);
            hash.Add(tr_category.name, new List<PullNode>());
            // Child 0 is kept as the template and never added to the pool list, so Pop never hands
            // it out.
            templates.Add(tr_category.name, tr_category.GetChild(0).gameObject);
            for (int j = 1; j < tr_category.childCount; j++) {
                hash[tr_category.name].Add(new PullNode { obj = tr_category.GetChild(j).gameObject });
            }
        }
    }
    public void InitForEditor() {
        templates = new Dictionary<string, GameObject>();
        for (int i = 0; i < transform.childCount; i++) {
            var tr_category = transform.GetChild(i);
            templates.Add(tr_category.name, tr_category.GetChild(0).gameObject);
        }

    }

    public GameObject Get(string key) {
        return templates[key];
    }

    public GameObject Pop(string key) {
        var node = hash[key].Find(x => x.active == false);
        if (node == null) {
            node = Extend(key);
        }
        // Any object with a Rigidbody is made non-kinematic on every Pop.
        var rb = node.obj.gameObject.GetComponent<Rigidbody>();
        if (rb)
            rb.isKinematic = false;
        node.active = true;
        node.obj.SetActive(true);
        return node.obj;
    }

    public void Return(GameObject obj, string key) {
        var node = hash[key].Find(x => x.obj == obj);
        node.active = false;
        node.obj.SetActive(false);
    }

    public void Return(GameObject obj) {
        // Without a key, every category is searched for the object.
        var key = hash.First(x => x.Value.Find(y => y.obj == obj) != null).Key;
        Return(obj, key);
    }

    private PullNode Extend(string key) {
        var obj = Instantiate(templates[key]);
        obj.transform.SetParent(templates[key].transform.parent);
        var new_node = new PullNode {obj = obj};
        hash[key].Add(new_node);
        return new_node;
    }

    class PullNode
    {
       public GameObject obj;
       public bool active;
    }
}
