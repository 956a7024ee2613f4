/*
 * Encrypts a small save table and checks that the result is recognised by its header while the
 * plain bytes are not, then decrypts it back unchanged.
 */
using System.Text;
using BrivaRix;
using Xunit;

public class SecurityTests
{
	[Fact]
	public void EncryptedTablesCarryTheHeaderAndDecryptBack()
	{
		byte[] _plain = Encoding.UTF8.GetBytes("saveID\tsaveName\tsaveValue\n0\tHIGHSCORE\t12\n");
		byte[] _encrypted = GLSecurity.EncryptBytesByLCAES(_plain);

		Assert.True(GLSecurity.IsEncryptedByLCAES(_encrypted));
		Assert.False(GLSecurity.IsEncryptedByLCAES(_plain));
		Assert.Equal(_plain, GLSecurity.DecryptBytesByLCAES(_encrypted));
	}
}
