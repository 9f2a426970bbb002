/*
 * Holds one score submission and its signature: Sign joins the six public fields and a secret in a
 * fixed order, hashes them with SHA-256 and stores the hex digest in SIGNATURE.
 */
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

[System.Serializable]
public class OBJPostScore {

  public string FACEBOOK_ID;
  public string DEVICE_ID;
  public string DEVICE_NAME;
  public string DEVICE_MODEL;
  public string NAME;
  public string SCORE;
  public string SIGNATURE;

  private string SECRET = "YOUR_SCORE_SIGNING_SECRET";

  public void Sign () {
    SHA256Managed crypt = new SHA256Managed();
    string hash = string.Empty;
    // Call Sign only after every field is set; changing a field or the join order afterwards makes
    // the digest no longer match the fields.
    byte[] c = crypt.ComputeHash(Encoding.UTF8.GetBytes(FACEBOOK_ID + DEVICE_ID + DEVICE_NAME + DEVICE_MODEL + NAME + SCORE + SECRET));
    foreach (byte b in c) {
       // The format {0:x2} gives two lowercase hex digits per byte, so the 32-byte hash becomes 64
       // characters.
       hash += string.Format("{0:x2}", b);
    }
    SIGNATURE = hash;
  }


}
