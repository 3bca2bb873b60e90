-- After the client's outlets changed: the client's channel becomes the channel most of its outlets are in.
UPDATE CM_Client SET CHANNEL_ID = (SELECT o.CHANNEL_ID FROM CM_Outlet o WHERE o.CLIENT_ID = @ID
                                   GROUP BY o.CHANNEL_ID ORDER BY COUNT(*) DESC, o.CHANNEL_ID LIMIT 1)
WHERE ID = @ID;
