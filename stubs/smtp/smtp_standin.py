# Stand-in for a real mail server (not part of the site): stores each message in a Maildir. See README.
# Stock aiosmtpd CLI (same options as `python3 -m aiosmtpd`) with two changes that
# Mono's SmtpClient needs:
#  1. STARTTLS must accept TLS 1.0 (Mono 6.8 SmtpClient hard-codes SslProtocols.Default = SSL3|TLS1.0),
#     which OpenSSL 3 only allows at security level 0.
#  2. AUTH (advertised by aiosmtpd after STARTTLS) must succeed; by default it always fails (535).
import functools, ssl
import aiosmtpd.main as cli
from aiosmtpd.smtp import SMTP, AuthResult

_create = ssl.create_default_context
def _tls10_context(*args, **kwargs):
    ctx = _create(*args, **kwargs)
    ctx.set_ciphers("DEFAULT:@SECLEVEL=0")
    return ctx
cli.ssl.create_default_context = _tls10_context

def _accept_any_login(server, session, envelope, mechanism, auth_data):
    print(f"AUTH {mechanism} accepted for {auth_data.login.decode()!r}", flush=True)
    return AuthResult(success=True)
cli.SMTP = functools.partial(SMTP, authenticator=_accept_any_login)

cli.main()
