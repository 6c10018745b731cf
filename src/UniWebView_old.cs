/*
 * Defines three web view types. UniWebViewEdgeInsets turns side margins, given in pixels or in
 * screen percentages, into pixel values and compares them by value. UniWebViewLayout stores a size
 * with fractional position values. UniWebViewMessage parses a URL-style string into a scheme, a
 * path and decoded query arguments.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UniWebViewEdgeInsets {
    public int top;
    public int left;
    public int bottom;
    public int right;

    public bool insetsAsPercentage = true;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight, bool insAsPercentage) {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;

        insetsAsPercentage = insAsPercentage;
        
        // With percentages, left and top become pixel offsets, but right and bottom become the
        // pixel position of the far edge, measured from the left or the top: on a 1000-wide
        // screen, left 10 and right 20 give left 100 and right 800.
        if (insetsAsPercentage) {
            float res = 1;
            float lPerc = (float)left*res/100;
            float rPerc = (float)(100-right)*res/100;
            float tPerc = (float)top*res/100;
            float bPerc = (float)(100-bottom)*res/100;
            
            left = (int)(Screen.width*lPerc);
            right = (int)(Screen.width*rPerc);
            top = (int)(Screen.height*tPerc);
            bottom = (int)(Screen.height*bPerc);
        }
    }

    /// <summary>
    /// The hash sums the four sides, so equal insets hash alike while swapped values such as t1 l2
    /// and t2 l1 collide; insetsAsPercentage is ignored here, as it is in Equals.
    /// </summary>
    public override int GetHashCode() {
        return (top + left + bottom + right).GetHashCode();
    }

    public override bool Equals(object obj) {
        if (obj == null || GetType() != obj.GetType()) {
            return false;
        }
        
        UniWebViewEdgeInsets insets = (UniWebViewEdgeInsets) obj;
        
        return (top == insets.top) && (left == insets.left) && (bottom == insets.bottom) && (right == insets.right);
    }

    public override string ToString() {
        return "t: "+top+", l: "+left+", b: "+bottom+", r: "+right;
    }
    
    public static bool operator==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        // A null left side equals only a null right side; otherwise Equals returns false for a
        // null right side.
        if (ReferenceEquals(inset1, null)) {
            return ReferenceEquals(inset2, null);
        }
        return inset1.Equals(inset2);
    }
    
    public static bool operator!=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return !(inset1 == inset2);
    }
}

[System.Serializable]
public class UniWebViewLayout {
    public int width, height;
    public float percentageX, percentageHeight = 1, percentageY = 0.5f;
    public UniWebViewLayout(int w, int h, float pH, float pX, float pY) {
        width = w;
        height = h;
        percentageHeight = pH;
        percentageX = pX;
        percentageY = pY;
    }
    public override string ToString() {
        return "w: "+width+", h: "+height+", pH: "+percentageHeight+", pX: "+percentageX+", pY: "+percentageY;
    }
}

public struct UniWebViewMessage {
    public string rawMessage { get; private set; }
    public string scheme { get; private set; }
    public string path { get; private set; }
    public Dictionary<string,string> args { get; private set; }

    /// <summary>
    /// Chaining to this() zero-initialises the struct so its auto-properties can be set in the
    /// constructor.
    /// </summary>
    public UniWebViewMessage(string rawMessage) : this() {
        this.rawMessage = rawMessage;
        string[] schemeSplit = rawMessage.Split(new string[]{"://"}, System.StringSplitOptions.None);
        if (schemeSplit.Length >= 2) {
            scheme = schemeSplit[0];
            string urlWithoutScheme = string.Empty;
            for (int i = 1; i < schemeSplit.Length; i++) {
                urlWithoutScheme += schemeSplit[i];
            }
            string[] pathSplit = urlWithoutScheme.Split("?"[0]);
            path = pathSplit[0];

            args = new Dictionary<string, string>();
            if (pathSplit.Length > 1) {
                string[] argList = pathSplit[1].Split("&"[0]);
                foreach (var e in argList) {
                    string[] idValuePair = e.Split("="[0]);
                    if (idValuePair.Length > 1) {
                        args[idValuePair[0]] = WWW.UnEscapeURL(idValuePair[1]);
                    }
                }
            }
        } else {
            // On this branch scheme, path and args all stay null.
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: "+rawMessage);
        }
    }
}
