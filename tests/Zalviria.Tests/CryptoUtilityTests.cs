/*
 * Checks that CryptoUtility's Encode/Decode and Encrypt/Decrypt pairs give back a text with
 * non-ASCII characters, including through the longer Encrypt and Decrypt overloads. It also checks
 * that text which is not Base64, or a wrong key, raises DecryptionException.
 */
using Xunit;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

public class CryptoUtilityTests
{
    private const string Text = "Zalviria ünïcode text";

    [Fact]
    public void EachPairGivesBackTheText()
    {
        Assert.Equal(Text, CryptoUtility.Decode(CryptoUtility.Encode(Text)));
        Assert.Equal(Text, CryptoUtility.Decrypt(CryptoUtility.Encrypt(Text, "key"), "key"));

        string cipherText = CryptoUtility.Encrypt(Text, "pass", "salt value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256);
        // Shows that Encrypt does not pass the text through unchanged.
        Assert.NotEqual(Text, cipherText);
        Assert.Equal(Text, CryptoUtility.Decrypt(cipherText, "pass", "salt value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256));
    }

    [Fact]
    public void TextThatIsNotBase64OrTheWrongKeyFails()
    {
        Assert.Throws<DecryptionException>(() => CryptoUtility.Decode("not base64!"));
        Assert.Throws<DecryptionException>(() => CryptoUtility.Decrypt("not base64!", "key"));

        // A wrong key must fail with DecryptionException rather than give back other text.
        Assert.Throws<DecryptionException>(() => CryptoUtility.Decrypt(CryptoUtility.Encrypt(Text, "key"), "other key"));
    }
}
