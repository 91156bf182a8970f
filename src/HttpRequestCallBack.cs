// Receives the reply of an HTTP request: text, bytes or a texture by request type, null on failure.
public delegate void HttpRequestCallBack(object data);
