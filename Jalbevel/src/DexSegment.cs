/*
 * Holds a tree of starred text records in memory: a root instance owns child segments, each of
 * which stores its fields by position and may own nested children of its own. Import splits each
 * input line on '*' and uses Identify to place it. Identify matches the line against the shared
 * hint list, or else against a generic ID pattern, and then works out which occurrence and which
 * parent it belongs to. Callers address segments by ID and occurrence index, down to two levels,
 * to read, write or delete fields. Export writes the tree back out, one line per segment that has
 * fields, with the parent before its children.
 */
namespace Jalbevel {
  using System;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Collections.Generic;
  using System.IO;

  // DEX Segment Functions
  public class DexSegment : IComparable<DexSegment>{
    // Data Members
    private string strID; // Segment ID
    /// <summary>
    /// Keyed by field position. Key 0 holds the leading ID text of the line, so Export can rebuild
    /// the line from this list alone.
    /// </summary>
    private SortedList<int, string> lsElements; // Elements
    /// <summary>
    /// Occurrence number among siblings with the same ID, counted from 0 by Identify and
    /// AddSegment; it stays fixed when siblings are deleted.
    /// </summary>
    private int iIndex; // Index in parent list
    private List<DexSegment> lsChildren; // Child segments
    /// <summary>
    /// Shared by every instance, so hints added once apply to all later imports.
    /// </summary>
    private static List<DexHint> lsHints; // Segment hints

    // Constructor
    public DexSegment(string _strID, int _iIndex) {
      strID = _strID;
      iIndex = _iIndex;
      // Fields and children start empty and are filled later by ImportElements, SetElement or
      // AddSegment.
      Clear();
    }

    public void Clear() {
      lsElements = new SortedList<int, string>();
      lsChildren = new List<DexSegment>();
    }

    static DexSegment() {
      lsHints = new List<DexHint>();
    }

    /// <summary>
    /// Deep copy: each field and each child subtree is copied recursively, so the result shares no
    /// lists with the source.
    /// </summary>
    public static DexSegment Copy(DexSegment oSeg) {
      DexSegment oNew = new DexSegment(String.Copy(oSeg.strID), oSeg.iIndex);
      for (int i = 0; i < oSeg.lsElements.Count; i++) {
        oNew.lsElements.Add(oSeg.lsElements.Keys[i], String.Copy(oSeg.lsElements.Values[i]));
      }
      foreach (DexSegment oItem in oSeg.lsChildren) {
        oNew.lsChildren.Add(Copy(oItem));
      }
      return oNew;
    }

    public static void AddHint(string _strID, string _strRegExp, string _strParentID) {
      DexHint oNew;
      oNew.strID = _strID;
      oNew.strRegExp = _strRegExp;
      oNew.strParentID = _strParentID;
      lsHints.Add(oNew);
      // Identify takes the first hint that matches, so after this sort the pattern text, not the
      // order hints were added, decides which hint wins.
      lsHints.Sort();
    }

    public string GetElement(int iElemNum) {
      string strContent;
      // A missing field reads as "" and is not an error.
      return lsElements.TryGetValue(iElemNum, out strContent) ? strContent : "";
    }

    public bool GetElement(string strID, int iIndex, int iElemNum, out string strContent) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) {
        strContent = this.lsChildren[i].GetElement(iElemNum);
        return true;
      }
      strContent = "";
      return false;
    }

    /// <summary>
    /// Looks up the child (strID, iIndex), then that child's child (strChildID, iChildIndex); it
    /// returns false if either level is missing.
    /// </summary>
    public bool GetElement(string strID, int iIndex, string strChildID, int iChildIndex, int iElemNum, out string strContent) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) {
        return this.lsChildren[i].GetElement(strChildID, iChildIndex, iElemNum, out strContent);
      }
      strContent = "";
      return false;
    }

    public void SetElement(int iElemNum, string strContent) {
      // Adds the field if it is absent and overwrites it if present.
      lsElements[iElemNum] = strContent;
    }

    public bool SetElement(string strID, int iIndex, int iElemNum, string strContent) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) {
        this.lsChildren[i].SetElement(iElemNum, strContent);
        return true;
      }
      return false;
    }

    public bool SetElement(string strID, int iIndex, string strChildID, int iChildIndex, int iElemNum, string strContent) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) {
        return this.lsChildren[i].SetElement(strChildID, iChildIndex, iElemNum, strContent);
      }
      return false;
    }

    public bool DeleteElement(int iElemNum) {
      return lsElements.Remove(iElemNum);
    }
    public bool DeleteElement(string strID, int iIndex, int iElemNum) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) {
        return this.lsChildren[i].DeleteElement(iElemNum);
      }
      return false;
    }
    public bool DeleteElement(string strID, int iIndex, string strChildID, int iChildIndex, int iElemNum) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) {
        return this.lsChildren[i].DeleteElement(strChildID, iChildIndex, iElemNum);
      }
      return false;
    }

    /// <summary>
    /// The new segment goes right after the last sibling with the same ID and takes that sibling's
    /// index + 1. With no such sibling it is appended with index 0.
    /// </summary>
    public int AddSegment(string strID) {
      // find the last index of strID and the last position of strID
      int iNewIndex, iNewPos;
      iNewIndex = 0;
      iNewPos = lsChildren.Count - 1;
      for (; iNewPos >= 0; iNewPos--) {
        if (lsChildren[iNewPos].strID == strID) {
          iNewIndex = lsChildren[iNewPos].iIndex + 1;
          iNewPos++;
          break;
        }
      }
      // The loop ends at -1 when nothing matched, which means the segment is appended at the end.
      if (iNewPos < 0) iNewPos = lsChildren.Count;
      // create the new segment, then insert it
      DexSegment oNew = new DexSegment(strID, iNewIndex);
      // Seeds the fields from the ID itself: '_' becomes a field separator. For example, "AB_1"
      // gives "AB*1*", which is key 0 "AB" and key 1 "1", while strID stays "AB_1".
      oNew.ImportElements(strID.Replace('_', '*') + "*");
      lsChildren.Insert(iNewPos, oNew);
      return iNewIndex;
    }
    public int AddSegment(string strID, int iIndex, string strChildID) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) return this.lsChildren[i].AddSegment(strChildID);
      return -1;
    }

    public bool DeleteSegment(string strID, int iIndex) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) {
        // Other siblings keep their indexes, so a gap such as 0, 2 can remain.
        lsChildren.RemoveAt(i);
        return true;
      }
      return false;
    }
    public bool DeleteSegment(string strID, int iIndex, string strChildID, int iChildIndex) {
      int i = FindChild(strID, iIndex);
      if (i >= 0) {
        return this.lsChildren[i].DeleteSegment(strChildID, iChildIndex);
      }
      return false;
    }

    public bool InqExists(string strID, int iIndex) {
      return FindChild(strID, iIndex) >= 0;
    }
    public bool InqExists(string strID, int iIndex, string strChildID, int iChildIndex) {
      int i = FindChild(strID, iIndex);
      return (i >= 0 && lsChildren[i].InqExists(strChildID, iChildIndex));
    }

    public int Export(Stream strmOut) {
      StreamWriter strmWr = new StreamWriter(strmOut, Encoding.ASCII);
      // The writer is left open; the recursive Export flushes it.
      return Export(strmWr);
    }

    /// <summary>
    /// Returns the number of lines written: this segment's line if it has fields, plus every
    /// descendant's. Missing keys become runs of '*'. For example, keys {0:"A", 2:"B"} give "A**B".
    /// Trailing empty fields from the input are not reproduced.
    /// </summary>
    public int Export(StreamWriter strmWr) {
      int n = 0;
      if (lsElements.Count > 0) {
        int iPrev = 0, j;
        for (int i = 0; i < lsElements.Count; i++) {
          j = lsElements.Keys[i];
          while (iPrev < j) {
            strmWr.Write('*');
            iPrev += 1;
          }
          strmWr.Write(lsElements.Values[i]);
        }
        // A segment holding only its ID is written as "ID*", so the line still contains a
        // separator and ImportElements accepts it again.
        if (lsElements.Count == 1) {
          strmWr.Write('*');
        }
        strmWr.WriteLine();
        n += 1;
      }
      foreach (DexSegment oChild in this.lsChildren) {
        n += oChild.Export(strmWr);
      }
      strmWr.Flush();
      return n;
    }
    /// <summary>
    /// Counts only the lines that ImportChild placed; lines it could not place are skipped.
    /// </summary>
    public int Import(Stream strmIn) {
      string strLine;
      int iNum = 0;

      StreamReader oSrLine
        = new StreamReader(strmIn, Encoding.ASCII);
      strLine = oSrLine.ReadLine();
      while (strLine != null) {
        if (ImportChild(strLine)) iNum += 1;
        strLine = oSrLine.ReadLine();
      }

      return iNum;
    }
    public int Import(StringBuilder sDexStream) {
      string strLine;
      int iNum = 0;

      StringReader oSrLine
        = new StringReader(sDexStream.ToString());
      strLine = oSrLine.ReadLine();
      while (strLine != null) {
        if (ImportChild(strLine)) iNum += 1;
        strLine = oSrLine.ReadLine();
      }

      return iNum;
    }

    /// <summary>
    /// Without a parent hint: a new occurrence is appended, and an existing one has its fields
    /// replaced. With a parent hint: the line goes under the last parent of that ID unless that
    /// occurrence already exists there. A parent-hinted line with no parent yet returns false and
    /// is dropped.
    /// </summary>
    public bool ImportChild(string strLine) {
      bool flgRes = false;
      int iIndex, iListIndex;
      string strID, strParentID;
      if (Identify(strLine, out strID, out iIndex, out iListIndex, out strParentID)) {
        if (iListIndex < 0) {
          if (strParentID == "") {
            DexSegment oNew = new DexSegment(strID, iIndex);
            oNew.ImportElements(strLine);
            lsChildren.Add(oNew);
            flgRes = true;
          }
        } else {
          if (strParentID == "") {
            lsChildren[iListIndex].ImportElements(strLine);
          } else {
            int j = lsChildren[iListIndex].FindChild(strID, iIndex);
            if (j < 0) {
              DexSegment oNew = new DexSegment(strID, iIndex);
              oNew.ImportElements(strLine);
              lsChildren[iListIndex].lsChildren.Add(oNew);
            }
          }
          flgRes = true;
        }
      }
      return flgRes;
    }

    public bool ImportElements(string strFormatted) {
      lsElements.Clear();
      string[] strElements = strFormatted.Split('*');
      // A line without '*' yields fewer than 2 parts and is rejected. The fields are already
      // cleared at that point.
      if (strElements.Length < 2) return false;
      for (int i = 0; i < strElements.Length; i++) {
        // Empty parts are not stored, so "A**B" keeps keys 0 and 2 only.
        if (strElements[i] != "") lsElements.Add(i, strElements[i]);
      }
      return true;
    }
    /// <summary>
    /// If the source path is missing, "" is written. If the destination path is missing, nothing
    /// changes.
    /// </summary>
    public void CopyElement(string strID, int iIndex, int iElemNum, DexSegment oDest) {
      string strContent;
      this.GetElement(strID, iIndex, iElemNum, out strContent);
      oDest.SetElement(strID, iIndex, iElemNum, strContent);
    }
    public void CopyElement(string strID, int iIndex, string strChildID, int iChildIndex, int iElemNum, DexSegment oDest) {
      string strContent;
      this.GetElement(strID, iIndex, strChildID, iChildIndex, iElemNum, out strContent);
      oDest.SetElement(strID, iIndex, strChildID, iChildIndex, iElemNum, strContent);
    }

    /// <summary>
    /// Counts all descendants, not only direct children.
    /// </summary>
    public int CountChild() {
      int i = lsChildren.Count;
      foreach (DexSegment oItem in this.lsChildren) {
        i += oItem.CountChild();
      }
      return i;
    }

    /// <summary>
    /// Matching children are merged field by field from key 1 upward, so key 0 (the ID) is kept.
    /// This happens only when both sides already have fields, and only then are grandchildren
    /// merged. An unmatched child object is added to oDest as the same instance, not a copy.
    /// </summary>
    public void MergeTo(DexSegment oDest) {
      int iPos;
      DexSegment oChild;
      int i, j;
      foreach (DexSegment oItem in this.lsChildren) {
        iPos = oDest.FindChild(oItem.strID, oItem.iIndex);
        if (iPos >= 0) {
          oChild = oDest.lsChildren[iPos];
          if (oItem.lsElements.Count > 0 && oChild.lsElements.Count > 0) {
            j = Math.Max(oItem.lsElements.Keys[oItem.lsElements.Count - 1],
              oChild.lsElements.Keys[oChild.lsElements.Count - 1]);
            for (i = 1; i <= j; i++) {
              if (oItem.lsElements.ContainsKey(i)) {
                oChild.SetElement(i, oItem.GetElement(i));
              }
            }
            if (oItem.lsChildren.Count > 0) {
              oItem.MergeTo(oChild);
            }
          }
        } else {
          oDest.lsChildren.Add(oItem);
        }
      }
    }
    /// <summary>
    /// Orders children by ID, then by index, at every level.
    /// </summary>
    public void Sort() {
      lsChildren.Sort();
      foreach (DexSegment oSeg in lsChildren) {
        oSeg.Sort();
      }
    }
    public int CompareTo(DexSegment other) {
      if (this.strID != other.strID) return strID.CompareTo(other.strID);
      return this.iIndex.CompareTo(other.iIndex);
    }

    protected string ID2Regexp(string strID) {
      // The hints are sorted by pattern, not by ID, so they are searched one by one.
      int res = lsHints.FindIndex(oHint => oHint.strID == strID);
      if (res >= 0) return lsHints[res].strRegExp;
      // Default pattern: the ID followed by a literal '*'.
      return strID + "\\*";
    }
    public int CountChild(string strID) {
      int iCount = 0;
      for (int i = 0; i < lsChildren.Count; i++) {
        if (lsChildren[i].strID == strID) iCount += 1;
      }
      return iCount;
    }
    protected int CountChild(string strID, int iIndex, string strChildID) {
      int i = this.FindChild(strID, iIndex);
      if (i >= 0) {
        return this.lsChildren[i].CountChild(strChildID);
      }
      return 0;
    }

    protected int FindChild(string strID, int iIndex) {
      for (int i = 0; i < lsChildren.Count; i++) {
        if (lsChildren[i].strID == strID && lsChildren[i].iIndex == iIndex) return i;
      }
      return -1;
    }
    protected int FindLastChild(string strID) {
      for (int i = lsChildren.Count - 1; i >= 0; i--) {
        if (lsChildren[i].strID == strID) return i;
      }
      return -1;
    }

    /// <summary>
    /// Hint patterns must put the occurrence index in group 1 if they carry one. A group-1 value
    /// that does not parse as an int rejects the line.
    /// </summary>
    protected bool Identify(string strSeg, out string strID, out int iIndex, out int iListIndex, out string strParentID) {
      bool flgCountIndex = false;
      strID = "";
      strParentID = "";
      iIndex = 0;
      iListIndex = -1;

      Match m;
      foreach (DexHint oHint in lsHints) {
        m = Regex.Match(strSeg, oHint.strRegExp);
        if (m.Success) {
          strID = oHint.strID;
          if (m.Groups[1].Captures.Count > 0) {
            try {
              iIndex = int.Parse(m.Groups[1].Captures[0].Value);
            } catch {
              return false;
            }
          } else {
            flgCountIndex = true;
          }
          strParentID = oHint.strParentID;
          break;
        }
      }

      if (strID == "") {
        // This pattern is not anchored, so it can match inside the line as well as at its start.
        m = Regex.Match(strSeg, @"(?<id>[0-9A-Z]+)\*");
        if (m.Success) {
          strID = m.Groups[1].Captures[0].Value;
          // Such a line carries no index either: it is the next occurrence of its ID.
          flgCountIndex = true;
        }
      }

      if (strID != "") {
        if (strParentID == "") {
          // Counted indexes run 0, 1, 2 … in arrival order, since the new occurrence gets the
          // number of existing siblings with that ID. FindChild then usually returns -1, meaning a
          // new child.
          if (flgCountIndex) iIndex = this.CountChild(strID);
          iListIndex = FindChild(strID, iIndex);
        } else {
          // Parent-hinted lines attach to the most recent parent with that ID. Their index is
          // counted among that parent's children, and it is set only when the parent exists.
          iListIndex = FindLastChild(strParentID);
          if (flgCountIndex && iListIndex >= 0) iIndex = lsChildren[iListIndex].CountChild(strID);
        }
        return true;
      }

      return false;
    }
  }

  public struct DexHint : IComparable<DexHint> {
    public string strRegExp;
    public string strID;
    public string strParentID;
    public int CompareTo(DexHint other) {
      // Orders hints by pattern text, which decides the order in which Identify tries them.
      return this.strRegExp.CompareTo(other.strRegExp);
    }
  }

  /// <summary>
  /// Carries an exception to event handlers.
  /// </summary>
  public class clsDataEvArgs : EventArgs {
    public SystemException ExErr;

    public clsDataEvArgs(SystemException e) {
      ExErr = e;
    }
  }
}
