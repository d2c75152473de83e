STUB = stubs/libole32.so
LISTEN ?= 127.0.0.1
FREE = $(shell python3 -c 'import socket; s=socket.socket(2,2); s.bind(("",0)); print(s.getsockname()[1])')
SIP_PORT ?= $(FREE)
RTP_PORT ?= $(FREE)

$(STUB): stubs/ole32.c
	cc -shared -fPIC -pthread -O2 -o $@ $<

test: $(STUB)
	LD_LIBRARY_PATH=$(CURDIR)/stubs dotnet test tests

example: $(STUB)
	dotnet build example -o example/bin/out
	LD_LIBRARY_PATH=$(CURDIR)/stubs mono example/bin/out/Example.exe $(LISTEN) $(SIP_PORT) $(RTP_PORT)

.PHONY: test example
