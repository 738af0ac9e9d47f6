/* Stand-in for the signature library EP_WPF_ZJ_NET_32.dll (entry point EPVerify), mapped by a
   Mono dllmap in src/App.config: verifies an RSA PKCS#1 v1.5 signature with OpenSSL's libcrypto.
   The key comes as the caller marshals R_RSA_PUBLIC_KEY: bits, then modulus and exponent as
   128-byte big-endian numbers. Digest id 26 is SHA-1. Returns 0 when the signature is valid. */
#define OPENSSL_SUPPRESS_DEPRECATED
#include <openssl/bn.h>
#include <openssl/objects.h>
#include <openssl/rsa.h>
#include <openssl/sha.h>

typedef struct
{
    unsigned int bits;
    unsigned char modulus[128];
    unsigned char exponent[128];
} R_RSA_PUBLIC_KEY;

unsigned int EPVerify(int digestAlgorithm, const unsigned char *plain, unsigned int plainLen,
                      const unsigned char *signature, unsigned int signatureLen, R_RSA_PUBLIC_KEY *publicKey)
{
    unsigned char digest[SHA_DIGEST_LENGTH];
    RSA *rsa;
    int ok;
    if (digestAlgorithm != 26)
    {
        return 1;
    }
    SHA1(plain, plainLen, digest);
    rsa = RSA_new();
    RSA_set0_key(rsa, BN_bin2bn(publicKey->modulus, 128, NULL), BN_bin2bn(publicKey->exponent, 128, NULL), NULL);
    ok = RSA_verify(NID_sha1, digest, sizeof digest, signature, signatureLen, rsa);
    RSA_free(rsa);
    return ok == 1 ? 0 : 1;
}
