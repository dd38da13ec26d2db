<html><head><title>Terms of Service</title></head>
<body><h1>Terms of Service</h1>
<p>By playing the game you agree to play fair and to keep your account to yourself.</p>
<p>The service may change or end with notice given in the game.</p></body></html>
