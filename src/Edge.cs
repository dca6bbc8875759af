/*
 * Draws a line between two nodes, counts how many times it has been stroked against StrokeAmount,
 * and swaps the line's texture each frame according to how many strokes remain. Start loads the
 * three textures and places the line once. From then on Puzzle drives the state: it calls
 * StrokeEdge when the path crosses this edge, reads isDone, and calls ClearStrokes on reset.
 */
using UnityEngine;

public class Edge : MonoBehaviour
{
    public Node nodeA;
    public Node nodeB;
    /// <summary>
    /// Strokes needed before the edge counts as done; with 2, two StrokeEdge calls are required.
    /// </summary>
    public int StrokeAmount = 1;
    private int m_strokes;

    Color m_lightRed = new Color (1f, 0.4f, 0.4f);
    Color m_lightBlueGreen = new Color (0.7f, 0.8f, 0.8f);
    Color m_lightBlue = new Color (0f, 0.6f, 0.8f);

    Texture m_lineTextureBlue;
    Texture m_lineTextureOrange;
    Texture m_lineTextureGreen;

    private bool m_isDone;
    public bool isDone {
        // True once the stroke count reaches or passes StrokeAmount, so a StrokeAmount of 0 or
        // less makes the edge done from the start.
        get { return m_strokes < StrokeAmount ? false : true; }
    }

    void Start ()
    {
        // Resources.Load gives null for a missing asset, and the as-cast gives null for a
        // non-texture, so the line would then show no texture.
        m_lineTextureBlue = Resources.Load("Textures/Line Renderer Blue") as Texture;
        m_lineTextureOrange = Resources.Load("Textures/Line Renderer Orange") as Texture;
        m_lineTextureGreen = Resources.Load("Textures/Line Renderer Green") as Texture;
        DrawLine();
    }

    public void StrokeEdge ()
    {
        m_strokes++;

        if(m_strokes >= StrokeAmount)
        {
            m_isDone = true;
        }
    }
    
    public void ClearStrokes ()
    {
        m_strokes = 0;
    }
    
    public void DrawLine ()
    {
        // Centres this object between the two nodes in x and y at z 0: nodes at (0,0) and (4,2)
        // put it at (2,1).
        transform.position = new Vector3(nodeA.transform.position.x + (nodeB.transform.position.x - nodeA.transform.position.x)/2f, nodeA.transform.position.y + (nodeB.transform.position.y - nodeA.transform.position.y)/2f, 0f);
        // Both line ends sit 0.1 further along z than their node.
        GetComponent<LineRenderer>().SetPosition(0, new Vector3(nodeA.transform.position.x, nodeA.transform.position.y, nodeA.transform.position.z + 0.1f));
        GetComponent<LineRenderer>().SetPosition(1, new Vector3(nodeB.transform.position.x, nodeB.transform.position.y, nodeB.transform.position.z + 0.1f));
    }

    public void UpdateColor ()
    {
        // Remaining strokes choose the texture. With StrokeAmount 2: no strokes gives green, one
        // stroke blue, two orange; any remainder other than 0 or 1 also falls to green.
        if(StrokeAmount - m_strokes == 0)
        {
            transform.renderer.material.mainTexture = m_lineTextureOrange;
        }
        else if(StrokeAmount - m_strokes == 1)
        {
            transform.renderer.material.mainTexture = m_lineTextureBlue;
        }
        else
        {
            transform.renderer.material.mainTexture = m_lineTextureGreen;
        }
    }

    void Update ()
    {
        UpdateColor();
	}
}
