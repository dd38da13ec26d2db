<html><head><title>Privacy</title></head>
<body><h1>Collection and Use of Personal Information</h1>
<p>We keep your player id, device model and country to run the game.</p>
<p>They are kept while your account exists &amp; deleted when it is withdrawn.</p></body></html>
