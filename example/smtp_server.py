# The example's SMTP server: Debian's python3-aiosmtpd, printing each mail it receives. It offers
# STARTTLS with the given certificate and takes AUTH LOGIN/PLAIN only once encrypted, for the one
# account given. TLS 1.0 and SECLEVEL=0 are allowed because Mono's SmtpClient speaks no newer TLS.
# Usage: smtp_server.py HOST PORT CERT KEY USER PASSWORD
import signal, ssl, sys, warnings
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Debugging
from aiosmtpd.smtp import AuthResult

warnings.simplefilter("ignore", DeprecationWarning)         # TLS 1.0, Session.login_data
host, port, cert, key, user, password = sys.argv[1:7]
context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
context.load_cert_chain(cert, key)
context.minimum_version = ssl.TLSVersion.TLSv1
context.set_ciphers("DEFAULT:@SECLEVEL=0")

def authenticate(server, session, envelope, mechanism, data):
    return AuthResult(success=(data.login, data.password) == (user.encode(), password.encode()), handled=False)

controller = Controller(Debugging(sys.stdout), hostname=host, port=int(port), tls_context=context,
                        require_starttls=True, authenticator=authenticate)
controller.start()
print("SMTP server (STARTTLS) on %s:%s" % (host, port), flush=True)
signal.sigwait([signal.SIGINT, signal.SIGTERM])
controller.stop()
