/*
 * Runs one line-drawing puzzle. Each frame it checks completion, raycasts the first touch, passes
 * a touched node to GetNode, and stretches the line's free end to the finger. GetNode starts a
 * path on the first node. After that it only advances along a listed connection whose edge still
 * needs strokes; it strokes that edge, records both histories, follows teleports and plays a
 * rising series of node sounds. CheckCompeletion marks the puzzle clear once every edge is done,
 * in Survival only on the first try, and flags a survival failure when that try ends unfinished.
 */
using UnityEngine;
using System.Collections.Generic;

public class Puzzle : MonoBehaviour
{
    /// <summary>
    /// List of Nodes in this puzzle.
    /// </summary>
    public List<Node> puzzleNodes;
    /// <summary>
    /// List of Edges in this puzzle.
    /// </summary>
    public List<Edge> puzzleEdges;

    /// <summary>
    /// The Nodes you've been through.
    /// </summary>
    public List<Node> nodeHistory;
    /// <summary>
    /// The Node the line currently starts from.
    /// </summary>
    private Node m_activeNode;
    /// <summary>
    /// The Egdes you've been through.
    /// </summary>
    public List<Edge> edgeHistory;
    /// <summary>
    /// The Edge most recently stroked.
    /// </summary>
    private Edge m_activeEdge;

    private RaycastHit m_hit;
    LineRenderer m_lineRenderer;
    /// <summary>
    /// True while the line's free end follows the finger. Survival mode treats it turning false
    /// after the first try as that try having ended.
    /// </summary>
    bool m_startDrawLine;

    public enum GameMode
    {
        NORMAL,
        SURVIVAL
    }
    
    /// <summary>
    /// Let's the developer choose between Normal or Survival mode.
    /// </summary>
    private GameMode m_currentGameMode;
    public GameMode gameMode {
        get { return m_currentGameMode; }
        set { m_currentGameMode = value; }
    }
    
    public enum GameplayMode
    {
        LINE_RESETS,
        LINE_PERSISTS
    }
    
    /// <summary>
    /// The default keeps the path when the finger lifts; LINE_RESETS clears it instead.
    /// </summary>
    private GameplayMode m_currentGameplayMode = GameplayMode.LINE_PERSISTS;
    public GameplayMode gameplayMode {
        get { return m_currentGameplayMode; }
        set { m_currentGameplayMode = value; }
    }
    
    /// <summary>
    /// Lets a node under the finger reach GetNode once, until the raycast shows the finger has left
    /// every node.
    /// </summary>
    private bool m_isTouchingNode;
    private bool m_isPuzzleSurvivalFail;
    public bool isPuzzleSurvivalFail {
        get { return m_isPuzzleSurvivalFail; }
        set { m_isPuzzleSurvivalFail = value; }
    }
    
    /// <summary>
    /// Counts path starts, not moves; the first one also starts the timer.
    /// </summary>
    private int m_puzzleTries;
    public int puzzleTries {
        get { return m_puzzleTries; }
        set { m_puzzleTries = value; }
    }
    
    private bool m_puzzleClear;
    public bool isPuzzleClear {
        get { return m_puzzleClear; }
    }
    
    private Touch m_touch;
    private int m_touchCounter;
    /// <summary>
    /// Tries, the clear and failure flags and the finish time are left alone, so a reset survival
    /// attempt stays counted.
    /// </summary>
    public void PuzzleReset ()
    {
        m_startDrawLine = false;
        m_isTouchingNode = false;
        
        m_currentNodeSFXIndex = 0;
        
        // Both ends collapse onto the renderer's own position, which hides the line.
        m_lineRenderer.SetPosition(1, m_lineRenderer.transform.position);
        m_lineRenderer.SetPosition(0, m_lineRenderer.transform.position);
        
        m_activeNode = null;

        if(nodeHistory != null && nodeHistory.Count > 0)
        {
            // The first history entry is the node marked as start, so its normal texture is
            // restored.
            nodeHistory[0].SetAsStartNode(false);
        }
        if(nodeHistory != null)
        {
            nodeHistory.Clear();
        }
        if(edgeHistory != null)
        {
            // An edge crossed twice appears twice in the history; clearing it again does no harm.
            foreach(Edge k_edge in edgeHistory)
            {
                k_edge.ClearStrokes();
            }
            edgeHistory.Clear();
        }
    }

    private float m_startTimeStamp;
    private float m_puzzleFinishTime;
    public float puzzleFinishTime {
        get { return m_puzzleFinishTime; }
    }
    
    private bool m_deactivatedNodes;
    public bool deactivatedNodes {
        get { return m_deactivatedNodes; }
        set { m_deactivatedNodes = value; }
    }

    public Node hintNode;

    private AudioSource m_nodeSFXAudioSource;
    /// <summary>
    /// Sized by MAX_NODE_SFX, 22 slots.
    /// </summary>
    private AudioClip[] m_nodeSFXArray = new AudioClip[MAX_NODE_SFX];

    void Start ()
    {
        m_lineRenderer = transform.GetComponent<LineRenderer>();
        m_lineRenderer.SetPosition(0, m_lineRenderer.transform.position);
        m_lineRenderer.SetPosition(1, m_lineRenderer.transform.position);

        // Empties any entries serialized into the histories so each run starts with no path.
        nodeHistory.Clear();
        edgeHistory.Clear();
        
        m_puzzleTries = 0;
        
        for(int i = 0; i < MAX_NODE_SFX; i++)
        {
            // Clips are loaded by number, 1 to 22, from a Resources folder.
            m_nodeSFXArray[i] = Resources.Load("Audio/SFX/_Node SFX/"+ (i+1)) as AudioClip;
        }

        m_nodeSFXAudioSource = gameObject.AddComponent<AudioSource>();
        m_nodeSFXAudioSource.clip = m_nodeSFXArray[0];
        // Full spread with pan level 0 makes the clip sound the same regardless of position.
        m_nodeSFXAudioSource.spread = 360;
        m_nodeSFXAudioSource.panLevel = 0;
        m_nodeSFXAudioSource.playOnAwake = false;
        
        // Mute is read from stored preferences once, at Start.
        PlayerPrefsMgr l_playerPrefMgr = new PlayerPrefsMgr();
        if(l_playerPrefMgr.isSFXMute)
        {
            m_nodeSFXAudioSource.mute = true;
        }
    }
    
    void Update ()
    {
        // Checking every frame lets a survival failure register once a reset has turned
        // m_startDrawLine off.
        CheckCompeletion();
 		// With no finger on the screen there is no first touch to read, and the line is lifted.
 		if(Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved))
        {
            // Every collider under the finger is returned, normally a node and the hit plane
            // together.
            RaycastHit[] l_hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.GetTouch(0).position));
            if(l_hits.Length > 0)
            {
                // A single hit is taken to mean the finger is on the plane only, so the next node
                // touched may register.
                if(l_hits.Length == 1 && m_isTouchingNode)
                {            
                    m_isTouchingNode = false;
                }
                
                for(int i = 0; i < l_hits.Length; i++)
                {
                    // Any object whose name contains "Node" counts as a node. The flag passes only
                    // the first one per contact.
                    if(l_hits[i].transform.name.Contains("Node") && !m_isTouchingNode)
                    {
                        m_isTouchingNode = true;
                        m_touchCounter++;
                        GetNode(l_hits[i].transform.GetComponent<Node>());
                    }
                    
                    //Drawing the line.
                    if(m_startDrawLine && l_hits[i].transform.name == "Touch Hit Plane")
                    {
                        // The free end sits at z -1, the same depth GetNode gives the path's fixed
                        // end.
                        m_lineRenderer.SetPosition(1, new Vector3(l_hits[i].point.x, l_hits[i].point.y, -1f));
                    }
                }
            }
		}
        else
        {
            // Reached with no touch and also in the Began, Ended and Canceled phases; only
            // LINE_RESETS mode discards the path here.
            if(gameplayMode == GameplayMode.LINE_RESETS)
            {
                PuzzleReset();
            }
        }
    }

    private int m_currentNodeSFXIndex;
    const int MAX_NODE_SFX = 22;
    void GetNode (Node p_node)
    {
        // Input is ignored after a clear, after a survival failure, or while deactivatedNodes is
        // set.
        if(m_isPuzzleSurvivalFail || m_puzzleClear || m_deactivatedNodes)
        {
            return;
        }

        if(m_activeNode == null)//Means we don't have any active node on stack.
        {

            // The sound index rises with each accepted node and stops at the last clip: from the
            // 22nd node on, index 21 repeats.
            m_nodeSFXAudioSource.clip = m_nodeSFXArray[m_currentNodeSFXIndex];
            m_nodeSFXAudioSource.Play();
            if(m_currentNodeSFXIndex+1 < MAX_NODE_SFX)
            {
                m_currentNodeSFXIndex++;
            }
            
            // With a teleport both nodes are recorded and the path continues from the destination.
            // Touching A that teleports to C adds A then C, and C becomes active.
            if(p_node.teleportToNode == null)
            {
                m_activeNode = p_node;
                nodeHistory.Add(p_node);
            }
            else
            {
                m_activeNode = p_node.teleportToNode;
                nodeHistory.Add(p_node);
                nodeHistory.Add(p_node.teleportToNode);
            }

            // The touched node is marked as start even when the path continues from its teleport
            // destination.
            p_node.SetAsStartNode(true);

            Vector3 l_worldPosition = new Vector3(m_activeNode.transform.position.x, m_activeNode.transform.position.y, -1f);
            m_lineRenderer.SetPosition(0, l_worldPosition);
            m_lineRenderer.SetPosition(1, l_worldPosition);
            m_startDrawLine = true;
            
            // Timing starts only on the first try, so the finish time spans every try.
            if(m_puzzleTries == 0)//Start the timer for the first time a line has been drawn.
            {
                m_startTimeStamp = Time.time;
            }
            m_puzzleTries++;
            
            CheckCompeletion();
        }
        else
        {
            // Nodes are compared by name, so touching the active node again is ignored.
            if(p_node.name == m_activeNode.name)
            {
                return;
            }
            
            if(!m_activeNode.CheckConnections(p_node))//If we can't find the passed in Node.
            {
                return;
            }
            
            // A finished edge cannot be stroked again, so the move is ignored and the active node
            // stays.
            if(!GetEdge(m_activeNode, p_node).isDone)
            {

                m_nodeSFXAudioSource.clip = m_nodeSFXArray[m_currentNodeSFXIndex];
                m_nodeSFXAudioSource.Play();
                if(m_currentNodeSFXIndex+1 < MAX_NODE_SFX)
                {
                    m_currentNodeSFXIndex++;
                }
                
                m_activeEdge = GetEdge(m_activeNode, p_node);
                m_activeEdge.StrokeEdge();
                edgeHistory.Add(m_activeEdge);
                
                if(p_node.teleportToNode == null)
                {
                    m_activeNode = p_node;
                    nodeHistory.Add(p_node);
                }
                else
                {
                    m_activeNode = p_node.teleportToNode;
                    nodeHistory.Add(p_node);
                    nodeHistory.Add(p_node.teleportToNode);
                }
                
                Vector3 l_worldPosition = new Vector3(m_activeNode.transform.position.x, m_activeNode.transform.position.y, -1f);
                m_lineRenderer.SetPosition(0, l_worldPosition);
                m_lineRenderer.SetPosition(1, l_worldPosition);
                m_startDrawLine = true;
                
                CheckCompeletion();
            }
        }
    }
    
    /// <summary>
    /// An edge matches by name in either order: nodes "Node A" and "Node B" find "Edge AB" or "Edge
    /// BA". Returns null when no edge is named for the pair.
    /// </summary>
    Edge GetEdge (Node p_nodeA, Node p_nodeB)
    {
        for(int i = 0; i < puzzleEdges.Count; i++)
        {
            if(puzzleEdges[i].transform.name == "Edge " + p_nodeA.transform.name.Replace("Node ", string.Empty) + p_nodeB.transform.name.Replace("Node ", string.Empty) || 
                puzzleEdges[i].transform.name == "Edge " + p_nodeB.transform.name.Replace("Node ", string.Empty) + p_nodeA.transform.name.Replace("Node ", string.Empty))
            {
                return puzzleEdges[i];
            }
        }
        return null;
    }
    
    private void CheckCompeletion()
    {
        if(m_currentGameMode == GameMode.NORMAL && !m_puzzleClear)
        {
            // Clear ends true only if the loop finishes without meeting an unfinished edge; with
            // no edges the loop never runs and clear stays false.
            foreach(Edge k_edge in puzzleEdges)
            {
                m_puzzleClear = true;
                if(!k_edge.isDone)
                {
                    m_puzzleClear = false;
                    break;
                }
            }
            
            if(m_puzzleClear)
            {
                Debug.Log("Puzzle Complete.");
                // The finish time is recorded once: a first touch at 3 s and a clear at 10 s give
                // 7.
                if(m_puzzleFinishTime == 0)
                {
                    m_puzzleFinishTime = Time.time - m_startTimeStamp;
                }
                m_startDrawLine = false;
            }
        }
        else if(m_currentGameMode == GameMode.SURVIVAL)
        {
            foreach(Edge k_edge in puzzleEdges)
            {
                m_puzzleClear = true;
                // A second try blocks the clear even when every edge is done.
                if(!k_edge.isDone || m_puzzleTries > 1)
                {
                    m_puzzleClear = false;
                    break;
                }
            }
            
            // Failure needs exactly one try, no clear, and the line no longer following the
            // finger.
            if(m_puzzleTries == 1 && !m_puzzleClear && !m_startDrawLine)
            {
                m_isPuzzleSurvivalFail = true;
            }
            
            if(m_puzzleClear)
            {
                Debug.Log("Puzzle Complete.");
                m_startDrawLine = false;
            }
        }
    }
    
    private const string ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    /// <summary>
    /// Renames nodes by list position, "Node A", "Node B" and on; GetEdge's name matching depends
    /// on edge names using the same letters.
    /// </summary>
    public void CleanPuzzle ()
    {
        puzzleNodes.RemoveAll(item => item == null);
        puzzleEdges.RemoveAll(item => item == null);

        for(int i = 0; i < puzzleNodes.Count; i++)
        {
            puzzleNodes[i].gameObject.name = "Node " + ALPHABET[i];
        }
    }
}
