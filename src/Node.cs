/*
 * Holds one vertex of the puzzle graph: the neighbours it can be joined to, an optional node the
 * path jumps on to, and its start state. Every frame UpdateColor derives a target color from those
 * flags and eases the material toward it with iTween. A hint overrides the color for two seconds.
 * Puzzle asks CheckConnections whether a move is legal and calls SetAsStartNode when a path begins
 * or is reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Node : MonoBehaviour
{
    /// <summary>
    /// Only this list is searched, so a link counts from this node only if the other node is listed
    /// here.
    /// </summary>
    public List<Node> connectedNodes;
    public Node teleportToNode;
    private Color m_nodeColor = Color.green;
    
    private bool m_isShowHint;
    private const float SHOW_HINT_DURATION = 2f;
    private const float SHOW_HINT_COLOR_TRANSITION_DURATION = 1f;
    private float m_timeStamp;
    
    private bool m_isStartNode;
    public bool isStartNode {
        get { return m_isStartNode; }
        set { m_isStartNode = value; }
    }
    Texture m_startNodeTexture;
    Texture m_normalNodeTexture;

    /// <summary>
    /// Linear scan by reference; returns at the first match, and an empty list gives false.
    /// </summary>
    public bool CheckConnections (Node p_node)
    {
        for(int i = 0; i < connectedNodes.Count; i++)
        {
            if(connectedNodes[i] == p_node)
            {
                return true;
            }
        }
        
        return false;
    }
    
    void Start ()
    {
        m_startNodeTexture = Resources.Load("Textures/Start_Dot") as Texture;
        m_normalNodeTexture = Resources.Load("Textures/Dot") as Texture;
    }
    
    /// <summary>
    /// The color itself is not set here; the next UpdateColor tweens toward the new m_nodeColor.
    /// </summary>
    public void SetAsStartNode (bool p_isStartNode)
    {
        m_isStartNode = p_isStartNode;
        
        if(p_isStartNode)
        {
            m_nodeColor = new Color(1f, 0.6f, 0.2f);
            renderer.material.mainTexture = m_startNodeTexture;
        }
        else
        {
            m_nodeColor = Color.green;
            renderer.material.mainTexture = m_normalNodeTexture;
        }
    }
	
    /// <summary>
    /// The target color is rebuilt every frame from the start flag, matching what SetAsStartNode
    /// chooses.
    /// </summary>
    public void UpdateColor ()
    {
        if(m_isStartNode)
        {
            m_nodeColor = new Color(1f, 0.6f, 0.2f);
        }
        else
        {
            m_nodeColor = Color.green;
        }

        // During the two-second hint window the node heads to cyan and returns early, so the
        // teleport and normal colors cannot start competing tweens. After the window the time test
        // fails even though the flag stays set.
        if(m_isShowHint && (Time.time - m_timeStamp) < SHOW_HINT_DURATION)
        {
            // A tween is only started while the material differs from the target color.
            if(transform.renderer.material.color != Color.cyan)
            {
                iTween.ColorTo(gameObject, Color.cyan, SHOW_HINT_COLOR_TRANSITION_DURATION);
            }
            return;
        }
        
        // A teleporting node shows red unless it is the start node, which keeps the start color.
        if(teleportToNode != null && transform.renderer.material.color != Color.red && !m_isStartNode)
        {
            iTween.ColorTo(gameObject, Color.red, SHOW_HINT_COLOR_TRANSITION_DURATION);
        }
        else if(transform.renderer.material.color != m_nodeColor)
        {
            iTween.ColorTo(gameObject, m_nodeColor, SHOW_HINT_COLOR_TRANSITION_DURATION);
        }
    }
    
    void Update ()
    {
        UpdateColor();
    }
    
    /// <summary>
    /// The timestamp opens the hint window that UpdateColor measures against SHOW_HINT_DURATION.
    /// </summary>
    public void ShowHint ()
    {
        m_isShowHint = true;
        m_timeStamp = Time.time;
    }

    public void CleanNode ()
    {
        // Drops null entries first so the duplicate pass never keys the dictionary with null.
        connectedNodes.RemoveAll(item => item == null);

        // Dictionary keys collapse repeated neighbours; the stored value is never read. Afterwards
        // the list follows the dictionary's enumeration order.
        Dictionary<Node, int> l_tempDic = new Dictionary<Node, int>();
        
        foreach(Node node in connectedNodes)
        {
            l_tempDic[node] = 1;
        }
        
        connectedNodes.Clear();
        
        foreach (KeyValuePair<Node, int> pair in l_tempDic)
        {
            connectedNodes.Add(pair.Key);
        }
        
        if(teleportToNode == null)
        {
            teleportToNode = null;
        }
    }
}
