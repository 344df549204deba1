/*
 * Runs one mission. On start it claims a chain of path nodes and spawns a hidden end marker at the
 * last one. When the player touches it, it asks Missions4 for permission, then shows the end
 * marker and draws line segments along the path. The static fields are looked up once by whichever
 * instance starts first and are shared by all. availableNodes is a shared pool, so missions that
 * start earlier claim nodes first and each node belongs to one mission. After WinMission marks the
 * mission complete, EndMission redraws the trail in the completed style, ending at the ring's beam
 * point.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class MissionStart : UnityEngine.MonoBehaviour
{
    public static Missions4 missions;
    public static int maxPathDistance = 30;
    public static Array availableNodes;
    public static LevitationRing ring;
    public static Creatures creatures;
    public int myNumber;
    private Array myPathNodes;
    private Array trails;
    private MissionEnd myMissionEnd;
    private bool isComplete;
    private bool isActive;
    private Transform myPathGroup;
    
    public virtual void Start()
    {
        print("start");
        if (missions == null)
        {
            print("1 time: Finding Missions object");
            missions = ((Missions4)(FindObjectOfType(typeof(Missions4))));
        }
        if (availableNodes == null)
        {
            print("1 time: Finding availableNodes");
            availableNodes = FindObjectsOfType(typeof(PathNode));
        }
        if (creatures == null)
        {
            print("1 time: Finding creatures");
            creatures = ((Creatures)(FindObjectOfType(typeof(Creatures))));
        }
        if (ring == null)
        {
            print("1 time: Finding LevitationRing");
            ring = ((LevitationRing)(FindObjectOfType(typeof(LevitationRing))));
        }
        myPathNodes = new Array();
        // Repeats until no node qualifies or a node with forceEnd has been added.
        while (findNextPathNode())
        {}
        print("Mission " + myNumber + " has " + myPathNodes.length + " availableNodes");
        PathNode lastNode = ((PathNode)(myPathNodes[checked(myPathNodes.length - 1)]));
        myMissionEnd = ((MissionEnd)(Instantiate(missions.missionEndPrefab, lastNode.transform.position, lastNode.transform.rotation)));
        myMissionEnd.myMissionStart = this;
        myMissionEnd.transform.parent = transform;
        myMissionEnd.CleanUp();
    }
    
    private void addTrailSegment(Vector3 start, Vector3 end)
    {
        string pathName;
        // The completed style is used only while the mission is complete and not running, so a
        // replayed complete mission draws active segments.
        if (isComplete && !(isActive))
            pathName = "CompletePath";
        else
            pathName = "ActivePath";
        // Clones the template line renderer kept under the Missions4 child of that name and
        // parents the copy to this mission. trails must already hold an Array, which StartMission
        // and EndMission create before calling this.
        LineRenderer pathSegment = ((LineRenderer)(Instantiate(missions.transform.Find(pathName).GetComponent(typeof(LineRenderer)))));
        pathSegment.transform.parent = transform;
        pathSegment.useWorldSpace = true;
        pathSegment.SetVertexCount(2);
        pathSegment.SetPosition(0, start);
        pathSegment.SetPosition(1, end);
        trails.push(pathSegment);
    }
    
    private bool findNextPathNode()
    {
        Vector3 endPos;
        if (myPathNodes.length == 0)
            endPos = transform.position;
        else
        {
            PathNode lastNode = ((PathNode)(myPathNodes[checked(myPathNodes.length - 1)]));
            if (lastNode.forceEnd)
                return false;
            endPos = lastNode.transform.position;
        }
        // Only nodes closer than maxPathDistance count, and because the comparison is strict
        // less-than, the first node in pool order wins a tie.
        int minDist = maxPathDistance;
        int minPath = -1;
        for (int i = 0; i < availableNodes.length; i = checked(i + 1))
        {
            PathNode candidate = ((PathNode)(availableNodes[i]));
            // The first node picked fixes the group, and every later node must share that node's
            // original parent.
            if (myPathGroup == null || candidate.transform.parent == myPathGroup)
            {
                // The distance is converted to an int before the comparison.
                int dist = RuntimeServices.UnboxInt32((endPos - candidate.transform.position).magnitude);
                if (dist < minDist)
                {
                    minDist = dist;
                    minPath = i;
                }
            }
        }
        if (minPath >= 0)
        {
            PathNode nearest = ((PathNode)(availableNodes[minPath]));
            myPathGroup = nearest.transform.parent;
            // Reparenting the node and removing it from the pool keep every other mission from
            // claiming it.
            nearest.transform.parent = transform;
            myPathNodes.Push(nearest);
            availableNodes.RemoveAt(minPath);
            return true;
        }
        return false;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if(other.tag != "Player")
            return;
        print("mission marker touched");
        // Missions4 refuses when this is already the current mission, so re-entering the marker
        // does not restart it.
        if(missions.StartMission(this))
            StartMission();
    }
   
    public virtual void StartMission()
    {
        if (isComplete)
            BroadcastMessage("CleanUp", null, SendMessageOptions.DontRequireReceiver);
        isActive = true;
        AudioSource.PlayClipAtPoint(missions.beginMissionSound, transform.position);
        BroadcastMessage("StartEvent", null, SendMessageOptions.DontRequireReceiver);
        // Called directly because the marker was deactivated by CleanUp, and the broadcast above
        // does not reach inactive objects.
        myMissionEnd.StartEvent();
        trails = new Array();
        // Draws one segment from the marker to the first node, then one for each consecutive pair;
        // e.g. three nodes give three segments.
        addTrailSegment(transform.position, ((PathNode)(myPathNodes[0])).transform.position);
        
        for (int i = 0; i < checked(myPathNodes.length - 1); i = checked(i + 1))
            addTrailSegment(((PathNode)(myPathNodes[i])).transform.position, ((PathNode)(myPathNodes[checked(i + 1)])).transform.position);
    }
    
    public virtual void EndMission()
    {
        print("Ending mission");
        isActive = false;
        BroadcastMessage("CleanUp", null, SendMessageOptions.DontRequireReceiver);
        // The Creatures object is told separately, under its own message name.
        creatures.BroadcastMessage("CleanUpMessage", null, SendMessageOptions.DontRequireReceiver);
        if (isComplete)
        {
            trails = new Array();
            addTrailSegment(transform.position, ((PathNode)(myPathNodes[0])).transform.position);
            for (int i = 0; i < checked(myPathNodes.length - 1); i = checked(i + 1))
                addTrailSegment(((PathNode)(myPathNodes[i])).transform.position, ((PathNode)(myPathNodes[checked(i + 1)])).transform.position);
            // A completed path gets one more segment, from its last node to the ring's beam point.
            addTrailSegment(((PathNode)(myPathNodes[checked(myPathNodes.length - 1)])).transform.position, ring.beamPoint.transform.position);
        }
    }
    
    public virtual void WinMission()
    {
        // Set before Missions4.WinMission runs, because that call ends the mission and EndMission
        // reads isComplete to draw the completed trail.
        isComplete = true;
        missions.WinMission(this);
        AudioSource.PlayClipAtPoint(missions.winMissionSound, myMissionEnd.transform.position);
        // Needs an AudioSource on this object.
        audio.PlayOneShot(missions.winMissionSound2);
    }
    
    public virtual void Main()
    {
    }
}
